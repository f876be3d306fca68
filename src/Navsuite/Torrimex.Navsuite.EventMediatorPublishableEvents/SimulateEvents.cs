using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Geo;

namespace Torrimex.Navsuite.EventMediatorPublishableEvents
{
    /// <summary>
    /// Published when the simulator mode changes.
    /// </summary>
    public class SimulateModeChangedEventArgs : SettingChangedEventArgs<SimulateModeEnum>
    {
        /// <param name="newValue">The new value.</param>
        public SimulateModeChangedEventArgs(SimulateModeEnum newValue) : base(newValue)
        {
        }
    }

    /// <summary>
    /// Published when the simulated speed changes.
    /// </summary>
    public class SimulateSpeedChangedEventArgs : SettingChangedEventArgs<Speed>
    {
        /// <param name="newValue">The new value.</param>
        public SimulateSpeedChangedEventArgs(Speed newValue) : base(newValue)
        {
        }
    }
}
