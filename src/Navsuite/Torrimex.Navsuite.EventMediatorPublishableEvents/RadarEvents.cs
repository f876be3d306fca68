using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Geo;

namespace Torrimex.Navsuite.EventMediatorPublishableEvents
{
    /// <summary>
    /// Published when the radar antenna height changes.
    /// </summary>
    public class RadarAntennaHeightChangedEventArgs : SettingChangedEventArgs<Distance>
    {
        /// <param name="newValue">The new value.</param>
        public RadarAntennaHeightChangedEventArgs(Distance newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the open-array parking angle changes.
    /// </summary>
    public class RadarOpenArrayParkingAngleChangedEventArgs : SettingChangedEventArgs<Angle>
    {
        /// <param name="newValue">The new value.</param>
        public RadarOpenArrayParkingAngleChangedEventArgs(Angle newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the radar's state at power-on changes.
    /// </summary>
    public class RadarPowerOnActionChangedEventArgs : SettingChangedEventArgs<PowerOnAction>
    {
        /// <param name="newValue">The new value.</param>
        public RadarPowerOnActionChangedEventArgs(PowerOnAction newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the radar range offset changes.
    /// </summary>
    public class RadarRangeOffsetChangedEventArgs : SettingChangedEventArgs<int>
    {
        /// <param name="newValue">The new value.</param>
        public RadarRangeOffsetChangedEventArgs(int newValue) : base(newValue)
        {
        }
    }
}
