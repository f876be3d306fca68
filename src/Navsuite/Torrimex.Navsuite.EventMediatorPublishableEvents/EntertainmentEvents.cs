using Torrimex.Navsuite.Common;

namespace Torrimex.Navsuite.EventMediatorPublishableEvents
{
    /// <summary>
    /// Published when the ejection of recorded CDs changes.
    /// </summary>
    public class EntertainmentEjectCDChangedEventArgs : SettingChangedEventArgs<bool>
    {
        /// <param name="newValue">The new value.</param>
        public EntertainmentEjectCDChangedEventArgs(bool newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the bit rate of recorded CDs changes.
    /// </summary>
    public class EntertainmentWMABitrateChangedEventArgs : SettingChangedEventArgs<RecordCDBitRateSetting>
    {
        /// <param name="newValue">The new value.</param>
        public EntertainmentWMABitrateChangedEventArgs(RecordCDBitRateSetting newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the location of the music library changes.
    /// </summary>
    public class MusicLibraryChangedEventArgs : SettingChangedEventArgs<string>
    {
        /// <param name="newValue">The new value.</param>
        public MusicLibraryChangedEventArgs(string newValue) : base(newValue)
        {
        }
    }
}
