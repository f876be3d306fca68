using Torrimex.Navsuite.Geo;

namespace Torrimex.Navsuite.EventMediatorPublishableEvents
{
    /// <summary>
    /// Published when the vessel's cruising speed changes.
    /// </summary>
    public class VesselStatisticsCruisingSpeedChangedEventArgs : SettingChangedEventArgs<Speed>
    {
        /// <param name="newValue">The new value.</param>
        public VesselStatisticsCruisingSpeedChangedEventArgs(Speed newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the vessel's draft changes.
    /// </summary>
    public class VesselStatisticsDraftChangedEventArgs : SettingChangedEventArgs<Depth>
    {
        /// <param name="newValue">The new value.</param>
        public VesselStatisticsDraftChangedEventArgs(Depth newValue) : base(newValue)
        {
        }
    }
}
