using Torrimex.Navsuite.Common;

namespace Torrimex.Navsuite.EventMediatorPublishableEvents
{
    /// <summary>
    /// Published when the time format changes.
    /// </summary>
    public class SystemTimeFormatChangedEventArgs : SettingChangedEventArgs<TimeFormat>
    {
        /// <param name="newValue">The new value.</param>
        public SystemTimeFormatChangedEventArgs(TimeFormat newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the time zone changes.
    /// </summary>
    public class SystemTimeZoneChangedEventArgs : SettingChangedEventArgs<string>
    {
        /// <param name="newValue">The new value.</param>
        public SystemTimeZoneChangedEventArgs(string newValue) : base(newValue)
        {
        }
    }
}
