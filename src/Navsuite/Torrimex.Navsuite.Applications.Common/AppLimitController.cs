using System.Collections;
using System.Linq;
using Torrimex.Navsuite.Common.Enumerations;

namespace Torrimex.Navsuite.Applications.Common
{
    /// <summary>
    /// Which applications may not share a page with the panes already on it. A page shows an application
    /// once: a second pane would show the same device or data again. Charts is the exception, its panes
    /// showing views of their own (Ch.Planning, Ch.Unshared, ...). The camera and the media player share
    /// the display's one video input, so a page shows one of the two.
    /// </summary>
    public static class AppLimitController
    {
        /// <summary>
        /// The candidate applications that may not go beside the panes' applications.
        /// </summary>
        /// <param name="paneApps">The applications of the page's other panes (null: no application).</param>
        /// <param name="candidateApps">The applications asked about (<see cref="ApplicationType"/>s).</param>
        public static ApplicationType[] GetInvalidApplications(ApplicationType?[] paneApps, ICollection candidateApps)
        {
            string[] taken = paneApps.Where(app => app.HasValue).Select(app => Resource(app.Value)).Where(resource => resource != null).ToArray();
            return candidateApps.Cast<ApplicationType>().Where(app => taken.Contains(Resource(app))).ToArray();
        }

        /// <summary>
        /// What a pane of the application takes, of which a page has one; null for no limit.
        /// </summary>
        private static string Resource(ApplicationType app)
        {
            switch (app)
            {
                case ApplicationType.Charts:
                    return null;
                case ApplicationType.CameraApp:
                case ApplicationType.Media:
                    return "Video";
                default:
                    return app.ToString();
            }
        }
    }
}
