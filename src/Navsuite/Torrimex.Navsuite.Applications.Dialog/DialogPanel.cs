using System.Windows.Forms;

namespace Torrimex.Navsuite.Applications.Dialog
{
    /// <summary>
    /// This overrides the standard panel and improves the drawing speed by using paint events.
    /// </summary>
    public class DialogPanel : Panel
    {
        #region Constructors
        /// <summary>
        /// Sets the current style to the constructors
        /// </summary>
        public DialogPanel()
        {
            // These three styles work together; double buffering only takes effect when UserPaint
            // and AllPaintingInWmPaint are also set.
            SetStyle(ControlStyles.UserPaint, true);
            // Skipping the separate background erase avoids flicker between erasing and painting.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
        }
        #endregion

        #region Event Methods

        /// <summary>
        /// OnPaint event for drawing speed optimization
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }
        #endregion
    }
}
