using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// Dialog showing a control of the application (e.g. a text of details) in its content area.
    /// </summary>
    public class NavGenericDialog : NavDialog
    {
        public NavGenericDialog(string key) : base(key)
        {
        }

        /// <summary>
        /// Shows a control in place of what the dialog showed.
        /// </summary>
        public void SetAppControl(Control control)
        {
            _backPanel.Controls.Clear();
            control.Dock = DockStyle.Fill;
            _backPanel.Controls.Add(control);
        }
    }
}
