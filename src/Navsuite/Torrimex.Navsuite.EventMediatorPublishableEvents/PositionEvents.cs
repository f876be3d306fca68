using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Geo;

namespace Torrimex.Navsuite.EventMediatorPublishableEvents
{
    /// <summary>
    /// Published when the autopilot bearing mode changes.
    /// </summary>
    public class PositionAutopilotModeChangedEventArgs : SettingChangedEventArgs<BearingMode>
    {
        /// <param name="newValue">The new value.</param>
        public PositionAutopilotModeChangedEventArgs(BearingMode newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the bearing mode changes.
    /// </summary>
    public class PositionBearingModeChangedEventArgs : SettingChangedEventArgs<BearingMode>
    {
        /// <param name="newValue">The new value.</param>
        public PositionBearingModeChangedEventArgs(BearingMode newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the manual magnetic variation changes.
    /// </summary>
    public class PositionManualVariationChangedEventArgs : SettingChangedEventArgs<Angle>
    {
        /// <param name="newValue">The new value.</param>
        public PositionManualVariationChangedEventArgs(Angle newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the source of the magnetic variation changes.
    /// </summary>
    public class PositionVariationSourceChangedEventArgs : SettingChangedEventArgs<VariationSource>
    {
        /// <param name="newValue">The new value.</param>
        public PositionVariationSourceChangedEventArgs(VariationSource newValue) : base(newValue)
        {
        }
    }
}
