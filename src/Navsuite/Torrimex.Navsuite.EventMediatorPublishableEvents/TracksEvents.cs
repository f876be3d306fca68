using Torrimex.Navsuite.Geo;

namespace Torrimex.Navsuite.EventMediatorPublishableEvents
{
    /// <summary>
    /// Published when the cross-track distance changes.
    /// </summary>
    public class TracksCrossTrackChangedEventArgs : SettingChangedEventArgs<Distance>
    {
        /// <param name="newValue">The new value.</param>
        public TracksCrossTrackChangedEventArgs(Distance newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the distance between track points changes.
    /// </summary>
    public class TracksDistanceToCreateChangedEventArgs : SettingChangedEventArgs<Distance>
    {
        /// <param name="newValue">The new value.</param>
        public TracksDistanceToCreateChangedEventArgs(Distance newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the maximum number of track points changes.
    /// </summary>
    public class TracksMaxTrackPointsChangedEventArgs : SettingChangedEventArgs<int>
    {
        /// <param name="newValue">The new value.</param>
        public TracksMaxTrackPointsChangedEventArgs(int newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the recording of the vessel's track changes.
    /// </summary>
    public class TracksRecordVesselTracksChangedEventArgs : SettingChangedEventArgs<bool>
    {
        /// <param name="newValue">The new value.</param>
        public TracksRecordVesselTracksChangedEventArgs(bool newValue) : base(newValue)
        {
        }
    }
}
