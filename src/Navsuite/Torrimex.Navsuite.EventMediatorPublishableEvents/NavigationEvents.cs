using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Geo;

namespace Torrimex.Navsuite.EventMediatorPublishableEvents
{
    /// <summary>
    /// Published when the angle delay to update the chart changes.
    /// </summary>
    public class NavigationAngleDelayChangedEventArgs : SettingChangedEventArgs<Angle>
    {
        /// <param name="newValue">The new value.</param>
        public NavigationAngleDelayChangedEventArgs(Angle newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the centre circle (%) to update the chart changes.
    /// </summary>
    public class NavigationCenterCircleToUpdateChangedEventArgs : SettingChangedEventArgs<int>
    {
        /// <param name="newValue">The new value.</param>
        public NavigationCenterCircleToUpdateChangedEventArgs(int newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the action at the end of a route changes.
    /// </summary>
    public class NavigationKeepNavigatingAtEndOfRouteChangedEventArgs : SettingChangedEventArgs<AtEndOfRoute>
    {
        /// <param name="newValue">The new value.</param>
        public NavigationKeepNavigatingAtEndOfRouteChangedEventArgs(AtEndOfRoute newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the look-ahead distance (%) changes.
    /// </summary>
    public class NavigationLookAheadDistanceChangedEventArgs : SettingChangedEventArgs<int>
    {
        /// <param name="newValue">The new value.</param>
        public NavigationLookAheadDistanceChangedEventArgs(int newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the phantom Loran changes.
    /// </summary>
    public class NavigationPhantomLoranChangedEventArgs : SettingChangedEventArgs<bool>
    {
        /// <param name="newValue">The new value.</param>
        public NavigationPhantomLoranChangedEventArgs(bool newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the position format changes.
    /// </summary>
    public class NavigationPositionFormatChangedEventArgs : SettingChangedEventArgs<PositionFormat>
    {
        /// <param name="newValue">The new value.</param>
        public NavigationPositionFormatChangedEventArgs(PositionFormat newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the predictor length (minutes) changes.
    /// </summary>
    public class NavigationPredictorLengthChangedEventArgs : SettingChangedEventArgs<int>
    {
        /// <param name="newValue">The new value.</param>
        public NavigationPredictorLengthChangedEventArgs(int newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the Loran TDs changes.
    /// </summary>
    public class NavigationTDsChangedEventArgs : SettingChangedEventArgs<string>
    {
        /// <param name="newValue">The new value.</param>
        public NavigationTDsChangedEventArgs(string newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the waypoint arrival distance changes.
    /// </summary>
    public class NavigationWaypointArrivalDistanceChangedEventArgs : SettingChangedEventArgs<Distance>
    {
        /// <param name="newValue">The new value.</param>
        public NavigationWaypointArrivalDistanceChangedEventArgs(Distance newValue) : base(newValue)
        {
        }
    }
}
