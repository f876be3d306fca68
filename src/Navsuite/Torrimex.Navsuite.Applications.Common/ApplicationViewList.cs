using Torrimex.Navsuite.Common.Enumerations;

namespace Torrimex.Navsuite.Applications.Common
{
    /// <summary>
    /// An application type and its views (key, title), offered in the page editor.
    /// </summary>
    public class ApplicationViewList
    {
        private readonly ApplicationType _type;
        private readonly string[,] _views;

        public ApplicationViewList(ApplicationType type, string[,] views)
        {
            _type = type;
            _views = views;
        }

        public ApplicationType Type
        {
            get { return _type; }
        }

        /// <summary>
        /// The views: [i, 0] key, [i, 1] title; null when the application has none.
        /// </summary>
        public string[,] Views
        {
            get { return _views; }
        }
    }
}
