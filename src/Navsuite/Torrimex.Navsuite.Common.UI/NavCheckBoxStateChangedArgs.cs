using System;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// State-changed event of a NavCheckBox.
    /// </summary>
    public delegate void NavCheckBoxStateChangedEventHandler(object sender, NavCheckBoxStateChangedArgs e);

    /// <summary>
    /// Arguments of NavCheckBoxStateChangedEventHandler: the new state.
    /// </summary>
    public class NavCheckBoxStateChangedArgs : EventArgs
    {
        private readonly bool _newState;

        /// <param name="newState">True when the box is ticked.</param>
        public NavCheckBoxStateChangedArgs(bool newState)
        {
            _newState = newState;
        }

        /// <summary>
        /// True when the box is ticked.
        /// </summary>
        public bool NewState
        {
            get { return _newState; }
        }
    }
}
