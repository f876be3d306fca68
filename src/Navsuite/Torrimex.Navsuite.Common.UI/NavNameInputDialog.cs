using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// Dialog asking for a name in a single text box.
    /// </summary>
    public class NavNameInputDialog : NavDialog
    {
        private readonly TextBox _textBox = new TextBox();

        public NavNameInputDialog(string key) : base(key)
        {
            _textBox.Name = "txtName";
            _textBox.Dock = DockStyle.Top;
            _backPanel.Controls.Add(_textBox);
        }

        /// <summary>
        /// The name in the text box.
        /// </summary>
        public string TextBoxValue
        {
            get { return _textBox.Text; }
            set { _textBox.Text = value; }
        }

        protected override void RefreshTheme()
        {
            base.RefreshTheme();
            _textBox.Font = _currentTheme.GetFont("DialogTextFont");
        }
    }
}
