using System;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// Callback receiving the answer to a message dialog.
    /// </summary>
    public delegate void NavMessageResponseDelegate(object sender, NavMessageResponseEventArgs e);

    /// <summary>
    /// The answer to a message dialog: whether the top (confirming) button was pressed, and its text.
    /// </summary>
    public class NavMessageResponseEventArgs : EventArgs
    {
        public NavMessageResponseEventArgs(bool confirmed, string response)
        {
            Confirmed = confirmed;
            Response = response;
        }

        /// <summary>
        /// The top (OK) button was pressed; false for the bottom (Cancel) button.
        /// </summary>
        public bool Confirmed { get; private set; }

        /// <summary>
        /// The text of the button pressed.
        /// </summary>
        public string Response { get; private set; }
    }
}
