using System;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// Clicked event of NavScrollButtons.
    /// </summary>
    public delegate void NavScrollButtonClickedDelegate(object sender, NavScrollButtonClickedEventArgs e);

    /// <summary>
    /// Arguments of NavScrollButtonClickedDelegate: the button pressed.
    /// </summary>
    public class NavScrollButtonClickedEventArgs : EventArgs
    {
        private readonly NavScrollButton _button;

        /// <param name="button">The button pressed.</param>
        public NavScrollButtonClickedEventArgs(NavScrollButton button)
        {
            _button = button;
        }

        /// <summary>
        /// The button pressed.
        /// </summary>
        public NavScrollButton Button
        {
            get { return _button; }
        }
    }
}
