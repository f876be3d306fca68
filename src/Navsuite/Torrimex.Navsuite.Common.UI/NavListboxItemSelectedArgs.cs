using System;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// Item-selected event of a NavListBox.
    /// </summary>
    public delegate void NavListboxItemSelectedEventHandler(object sender, NavListboxItemSelectedArgs e);

    /// <summary>
    /// Arguments of NavListboxItemSelectedEventHandler: the key and the text of the picked item.
    /// </summary>
    public class NavListboxItemSelectedArgs : EventArgs
    {
        private readonly string _itemValue;
        private readonly string _itemText;

        /// <param name="itemValue">Key of the picked item.</param>
        /// <param name="itemText">Text of the picked item.</param>
        public NavListboxItemSelectedArgs(string itemValue, string itemText)
        {
            _itemValue = itemValue;
            _itemText = itemText;
        }

        /// <summary>
        /// Key of the picked item.
        /// </summary>
        public string ItemValue
        {
            get { return _itemValue; }
        }

        /// <summary>
        /// Text of the picked item.
        /// </summary>
        public string ItemText
        {
            get { return _itemText; }
        }
    }
}
