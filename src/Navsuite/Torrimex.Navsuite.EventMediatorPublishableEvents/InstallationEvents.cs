using Torrimex.Navsuite.Common;

namespace Torrimex.Navsuite.EventMediatorPublishableEvents
{
    /// <summary>
    /// Published when the heading priority changes.
    /// </summary>
    public class InstallationHeadingPriorityChangedEventArgs : SettingChangedEventArgs<BearingMode>
    {
        /// <param name="newValue">The new value.</param>
        public InstallationHeadingPriorityChangedEventArgs(BearingMode newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the NMEA baud rate changes.
    /// </summary>
    public class InstallationNMEABaudRateChangedEventArgs : SettingChangedEventArgs<int>
    {
        /// <param name="newValue">The new value.</param>
        public InstallationNMEABaudRateChangedEventArgs(int newValue) : base(newValue)
        {
        }
    }
}
