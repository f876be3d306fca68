using System.Drawing;
using System.Windows.Forms;
using Torrimex.Navsuite.Common.UI.SoftKeyboard;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// Tree leaf whose value is typed: pressing it opens a text editor over the value; Enter, a second
    /// press or leaving the editor hands the typed text to the box's rules (<see cref="Accept"/>), Escape
    /// drops it. A text the box takes becomes its content and, when it differs, is raised by ContentChanged.
    /// </summary>
    public abstract class NavTextBoxBase : NavTreeLeaf
    {
        private string _content = string.Empty;
        private string _buttonText = string.Empty;
        private EntryBox _entry;

        /// <summary>
        /// Raised with the new content when an edit changes it.
        /// </summary>
        public event NavTextboxContentChangedEventHandler ContentChanged;

        /// <summary>
        /// The value shown; setting it raises no event.
        /// </summary>
        public string Content
        {
            get { return _content; }
            set { _content = value ?? string.Empty; Invalidate(); }
        }

        /// <summary>
        /// Text of the button drawn at the end of the value, which starts the edit.
        /// </summary>
        public string ButtonText
        {
            get { return _buttonText; }
            set { _buttonText = value ?? string.Empty; Invalidate(); }
        }

        /// <summary>
        /// Screen location of the dialog the box is in, kept up to date by the tree; an edit form of its own
        /// (a soft keyboard) would open there. The box edits in place, with the keypad or a keyboard.
        /// </summary>
        public Point EditFormLocation { get; set; }

        public override void Press()
        {
            if (EditorOpen)
            {
                Commit();
                return;
            }
            if (_entry == null)
            {
                _entry = new EntryBox(AcceptsChar);
                _entry.Committed += delegate { Commit(); };
                _entry.Cancelled += delegate { CloseEditor(); };
            }
            _entry.Text = _content;
            ShowEditor(_entry);
            _entry.SelectAll();
        }

        /// <summary>
        /// The content the box takes for a typed text, or null when it refuses the text.
        /// </summary>
        protected abstract string Accept(string text);

        /// <summary>
        /// Whether a typed character may go into the text.
        /// </summary>
        protected virtual bool AcceptsChar(char c)
        {
            return true;
        }

        private void Commit()
        {
            if (!EditorOpen)
            {
                return;
            }
            string accepted = Accept(_entry.Text);
            CloseEditor();
            if (accepted != null && accepted != _content)
            {
                Content = accepted;
                if (ContentChanged != null)
                {
                    ContentChanged(this, new NavTextboxContentChangedArgs(accepted));
                }
            }
        }

        protected override void PaintValue(Graphics g, Rectangle bounds, Color foreColor)
        {
            int buttonWidth = _buttonText.Length == 0 ? 0 : TextRenderer.MeasureText(_buttonText, Font).Width + 8;
            Rectangle button = new Rectangle(bounds.Right - buttonWidth, bounds.Y, buttonWidth, bounds.Height);
            TextRenderer.DrawText(g, _content, Font, new Rectangle(bounds.X + 4, bounds.Y, bounds.Width - buttonWidth - 4, bounds.Height), foreColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            if (buttonWidth > 0)
            {
                using (Brush back = new TextureBrush(_currentTheme.GetImage("BtnDefaultActiveUp")))
                {
                    g.FillRectangle(back, button);
                }
                TextRenderer.DrawText(g, _buttonText, Font, button, _currentTheme.GetColor("BtnTextColorDefaultActive"),
                    TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
            }
        }
    }
}
