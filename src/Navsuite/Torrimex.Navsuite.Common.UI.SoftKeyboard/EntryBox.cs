using System;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI.SoftKeyboard
{
    /// <summary>
    /// The keyboard entry of a tree leaf's value: a text box that lets through only the characters its
    /// owner accepts, and ends the entry with Enter (committed) or Escape (cancelled) or by losing the
    /// keyboard focus (committed).
    /// </summary>
    public class EntryBox : TextBox
    {
        private readonly Func<char, bool> _acceptsChar;

        /// <summary>
        /// Raised when the entry is ended to be taken.
        /// </summary>
        public event EventHandler Committed;

        /// <summary>
        /// Raised when the entry is dropped.
        /// </summary>
        public event EventHandler Cancelled;

        /// <param name="acceptsChar">Whether a typed character may go into the text.</param>
        public EntryBox(Func<char, bool> acceptsChar)
        {
            _acceptsChar = acceptsChar;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            EventHandler ended = e.KeyCode == Keys.Enter ? Committed : e.KeyCode == Keys.Escape ? Cancelled : null;
            if (ended != null)
            {
                e.Handled = e.SuppressKeyPress = true;
                ended(this, EventArgs.Empty);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            e.Handled = !char.IsControl(e.KeyChar) && !_acceptsChar(e.KeyChar);
            base.OnKeyPress(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            if (Visible && Committed != null)
            {
                Committed(this, EventArgs.Empty);
            }
        }
    }
}
