using System;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// Content-changed event of a NavTextBox or NavNumericBox.
    /// </summary>
    public delegate void NavTextboxContentChangedEventHandler(object sender, NavTextboxContentChangedArgs e);

    /// <summary>
    /// Arguments of NavTextboxContentChangedEventHandler: the content the box took.
    /// </summary>
    public class NavTextboxContentChangedArgs : EventArgs
    {
        private readonly string _newContent;

        /// <param name="newContent">The new content.</param>
        public NavTextboxContentChangedArgs(string newContent)
        {
            _newContent = newContent;
        }

        /// <summary>
        /// The new content.
        /// </summary>
        public string NewContent
        {
            get { return _newContent; }
        }
    }
}
