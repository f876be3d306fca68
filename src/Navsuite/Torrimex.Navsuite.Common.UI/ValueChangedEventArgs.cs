using System;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// Clicked event of a MultiButton (a slider button opening its slider).
    /// </summary>
    public delegate void MultiClickedEventHandler(object sender, EventArgs e);

    /// <summary>
    /// Value-changed event of a slider.
    /// </summary>
    public delegate void ValueChangedEventHandler(object sender, ValueChangedEventArgs e);

    /// <summary>
    /// Arguments of ValueChangedEventHandler: the slider's new value and when it was set.
    /// </summary>
    public class ValueChangedEventArgs : EventArgs
    {
        public ValueChangedEventArgs(float newValue)
        {
            NewValue = newValue;
            TimeStamp = DateTime.Now;
        }

        public float NewValue { get; private set; }

        /// <summary>
        /// When the value was set.
        /// </summary>
        public DateTime TimeStamp { get; private set; }
    }
}
