using System.Drawing;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// Dialog showing a message (a wrapped text) or a report (a scrolling text); its buttons are in its
    /// menu, given by the pane that shows it.
    /// </summary>
    public class NavMessageDialog : NavDialog
    {
        private readonly Control _text;

        /// <param name="key">Key the dialog is opened by.</param>
        /// <param name="message">The text shown.</param>
        /// <param name="scrolling">A long text (a report) that scrolls.</param>
        public NavMessageDialog(string key, string message, bool scrolling) : base(key)
        {
            if (scrolling)
            {
                _text = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, TabStop = false, BorderStyle = BorderStyle.None };
            }
            else
            {
                _text = new NavLabel { TextAlign = ContentAlignment.MiddleCenter };
            }
            _text.Name = "txtMessage";
            _text.Text = message;
            _text.Dock = DockStyle.Fill;
            _backPanel.Controls.Add(_text);
        }

        /// <summary>
        /// The text shown.
        /// </summary>
        public string Message
        {
            get { return _text.Text; }
        }

        protected override void RefreshTheme()
        {
            base.RefreshTheme();
            _text.BackColor = _currentTheme.GetColor("DialogTextBackColor");
            _text.ForeColor = _currentTheme.GetColor("DialogTextForeColor");
            _text.Font = _currentTheme.GetFont("DialogTextFont");
        }
    }
}
