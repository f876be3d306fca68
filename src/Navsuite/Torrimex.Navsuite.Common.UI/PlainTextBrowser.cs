using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// Read-only view of a text of several lines, scrolled when it does not fit.
    /// </summary>
    public class PlainTextBrowser : UserControl
    {
        private readonly TextBox _text = new TextBox();

        public PlainTextBrowser()
        {
            _text.Multiline = true;
            _text.ReadOnly = true;
            _text.ScrollBars = ScrollBars.Vertical;
            _text.Dock = DockStyle.Fill;
            Controls.Add(_text);
        }

        /// <summary>
        /// Shows a text.
        /// </summary>
        public void SetText(string text)
        {
            _text.Text = text.Replace("\r\n", "\n").Replace("\n", System.Environment.NewLine);
        }
    }
}
