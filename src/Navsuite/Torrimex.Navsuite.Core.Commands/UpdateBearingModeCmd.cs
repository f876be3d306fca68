using System;
using Torrimex.Navsuite.CommandQueue;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.SetupProperties;

namespace Torrimex.Navsuite.Core.Commands
{
    /// <summary>
    /// Model server command: the bearing reference (true, magnetic, ...) the model gives its bearings in.
    /// It is kept in the bearing mode setting, whose change is published.
    /// </summary>
    public class UpdateBearingModeCmd : ICommand
    {
        private readonly short _bearingMode;

        /// <param name="bearingMode">The value of the <see cref="BearingMode"/>.</param>
        public UpdateBearingModeCmd(short bearingMode)
        {
            _bearingMode = bearingMode;
        }

        /// <summary>
        /// Sets the bearing mode; refuses a value that is no bearing mode.
        /// </summary>
        public void Execute()
        {
            if (!Enum.IsDefined(typeof(BearingMode), (int)_bearingMode))
            {
                throw new ArgumentOutOfRangeException("bearingMode", _bearingMode, "No such bearing mode");
            }
            GlobalProperties.Instance.PositionBearingMode = (BearingMode)_bearingMode;
        }
    }
}
