using Torrimex.Navsuite.Geo;

namespace Torrimex.Navsuite.EventMediatorPublishableEvents
{
    /// <summary>
    /// Published when the transducer depth (keel offset) changes.
    /// </summary>
    public class SounderKeelOffsetChangedEventArgs : SettingChangedEventArgs<Depth>
    {
        /// <param name="newValue">The new value.</param>
        public SounderKeelOffsetChangedEventArgs(Depth newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the sounder speed filter changes.
    /// </summary>
    public class SounderSpeedFilterChangedEventArgs : SettingChangedEventArgs<Speed>
    {
        /// <param name="newValue">The new value.</param>
        public SounderSpeedFilterChangedEventArgs(Speed newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the sounder speed offset changes.
    /// </summary>
    public class SounderSpeedOffsetChangedEventArgs : SettingChangedEventArgs<Speed>
    {
        /// <param name="newValue">The new value.</param>
        public SounderSpeedOffsetChangedEventArgs(Speed newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the water temperature averaging changes.
    /// </summary>
    public class SounderWaterTemperatureFilterChangedEventArgs : SettingChangedEventArgs<double>
    {
        /// <param name="newValue">The new value.</param>
        public SounderWaterTemperatureFilterChangedEventArgs(double newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the water temperature offset changes.
    /// </summary>
    public class SounderWaterTemperatureOffsetChangedEventArgs : SettingChangedEventArgs<double>
    {
        /// <param name="newValue">The new value.</param>
        public SounderWaterTemperatureOffsetChangedEventArgs(double newValue) : base(newValue)
        {
        }
    }
}
