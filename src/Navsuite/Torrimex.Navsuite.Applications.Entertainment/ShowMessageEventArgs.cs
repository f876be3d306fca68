using System;
using Torrimex.Navsuite.Common.UI;

namespace Torrimex.Navsuite.Applications.Entertainment
{
    /// <summary>
    /// Raised by a setup model to ask its pane to show a message.
    /// </summary>
    public delegate void ShowMessageDelegate(object sender, ShowMessageEventArgs e);

    /// <summary>
    /// Raised by a setup model to ask its pane to show or hide the busy dialog.
    /// </summary>
    public delegate void ShowBusyPaneDelegate(object sender, ShowBusyPaneEventArgs e);

    /// <summary>
    /// Arguments of ShowMessageDelegate: the message, its title, its two button texts and the delegate
    /// the answer goes to.
    /// </summary>
    public class ShowMessageEventArgs : EventArgs
    {
        public ShowMessageEventArgs(string message, string title, string topButtonText, string bottomButtonText, NavMessageResponseDelegate method)
        {
            Message = message;
            Title = title;
            TopButtonText = topButtonText;
            BottomButtonText = bottomButtonText;
            Method = method;
        }

        public string Message { get; private set; }

        public string Title { get; private set; }

        public string TopButtonText { get; private set; }

        public string BottomButtonText { get; private set; }

        /// <summary>
        /// Called with the answer; may be null.
        /// </summary>
        public NavMessageResponseDelegate Method { get; private set; }
    }

    /// <summary>
    /// Arguments of ShowBusyPaneDelegate: the key of the dialog to show and of the one to hide (either
    /// may be empty), and why.
    /// </summary>
    public class ShowBusyPaneEventArgs : EventArgs
    {
        public ShowBusyPaneEventArgs(string showDialogKey, string hideDialogKey, string reason)
        {
            ShowDialogKey = showDialogKey;
            HideDialogKey = hideDialogKey;
            Reason = reason;
        }

        public string ShowDialogKey { get; private set; }

        public string HideDialogKey { get; private set; }

        public string Reason { get; private set; }
    }
}
