using Torrimex.Navsuite.Common.UnitConversion;

namespace Torrimex.Navsuite.EventMediatorPublishableEvents
{
    /// <summary>
    /// Published when the depth unit changes.
    /// </summary>
    public class UnitsDepthChangedEventArgs : SettingChangedEventArgs<DepthUnits>
    {
        /// <param name="newValue">The new value.</param>
        public UnitsDepthChangedEventArgs(DepthUnits newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the large-distance unit changes.
    /// </summary>
    public class UnitsDistanceLargeChangedEventArgs : SettingChangedEventArgs<DistanceUnitsLarge>
    {
        /// <param name="newValue">The new value.</param>
        public UnitsDistanceLargeChangedEventArgs(DistanceUnitsLarge newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the small-distance unit changes.
    /// </summary>
    public class UnitsDistanceSmallChangedEventArgs : SettingChangedEventArgs<DistanceUnitsSmall>
    {
        /// <param name="newValue">The new value.</param>
        public UnitsDistanceSmallChangedEventArgs(DistanceUnitsSmall newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the liquid-volume unit changes.
    /// </summary>
    public class UnitsLiquidVolumeChangedEventArgs : SettingChangedEventArgs<LiquidVolumeUnits>
    {
        /// <param name="newValue">The new value.</param>
        public UnitsLiquidVolumeChangedEventArgs(LiquidVolumeUnits newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the pressure unit changes.
    /// </summary>
    public class UnitsPressureChangedEventArgs : SettingChangedEventArgs<PressureUnits>
    {
        /// <param name="newValue">The new value.</param>
        public UnitsPressureChangedEventArgs(PressureUnits newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the speed unit changes.
    /// </summary>
    public class UnitsSpeedChangedEventArgs : SettingChangedEventArgs<SpeedUnits>
    {
        /// <param name="newValue">The new value.</param>
        public UnitsSpeedChangedEventArgs(SpeedUnits newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the temperature unit changes.
    /// </summary>
    public class UnitsTemperatureChangedEventArgs : SettingChangedEventArgs<TemperatureUnits>
    {
        /// <param name="newValue">The new value.</param>
        public UnitsTemperatureChangedEventArgs(TemperatureUnits newValue) : base(newValue)
        {
        }
    }
}
