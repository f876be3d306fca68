using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Geo;

namespace Torrimex.Navsuite.EventMediatorPublishableEvents
{
    /// <summary>
    /// Published when the deep contour changes.
    /// </summary>
    public class ChartingDeepContourChangedEventArgs : SettingChangedEventArgs<Depth>
    {
        /// <param name="newValue">The new value.</param>
        public ChartingDeepContourChangedEventArgs(Depth newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the default event-mark icon changes.
    /// </summary>
    public class ChartingDefaultEventMarkIconChangedEventArgs : SettingChangedEventArgs<IconDescriptor>
    {
        /// <param name="newValue">The new value.</param>
        public ChartingDefaultEventMarkIconChangedEventArgs(IconDescriptor newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the default waypoint icon changes.
    /// </summary>
    public class ChartingDefaultWaypointIconChangedEventArgs : SettingChangedEventArgs<IconDescriptor>
    {
        /// <param name="newValue">The new value.</param>
        public ChartingDefaultWaypointIconChangedEventArgs(IconDescriptor newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the guard-zone angle (degrees) changes.
    /// </summary>
    public class ChartingGuardZoneAngleChangedEventArgs : SettingChangedEventArgs<int>
    {
        /// <param name="newValue">The new value.</param>
        public ChartingGuardZoneAngleChangedEventArgs(int newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the guard-zone prediction time changes.
    /// </summary>
    public class ChartingGuardZonePredictionTimeChangedEventArgs : SettingChangedEventArgs<int>
    {
        /// <param name="newValue">The new value.</param>
        public ChartingGuardZonePredictionTimeChangedEventArgs(int newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the highlighting of dangers changes.
    /// </summary>
    public class ChartingHighlightDangerChangedEventArgs : SettingChangedEventArgs<bool>
    {
        /// <param name="newValue">The new value.</param>
        public ChartingHighlightDangerChangedEventArgs(bool newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the safety contour (safe depth) changes.
    /// </summary>
    public class ChartingSafetyContourChangedEventArgs : SettingChangedEventArgs<Depth>
    {
        /// <param name="newValue">The new value.</param>
        public ChartingSafetyContourChangedEventArgs(Depth newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the sound warning changes.
    /// </summary>
    public class ChartingSoundWarningChangedEventArgs : SettingChangedEventArgs<bool>
    {
        /// <param name="newValue">The new value.</param>
        public ChartingSoundWarningChangedEventArgs(bool newValue) : base(newValue)
        {
        }
    }
}
