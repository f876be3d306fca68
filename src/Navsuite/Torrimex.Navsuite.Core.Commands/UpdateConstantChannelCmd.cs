using System;
using System.Collections.Generic;
using Torrimex.Navsuite.CommandQueue;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.SetupProperties;

namespace Torrimex.Navsuite.Core.Commands
{
    /// <summary>
    /// Model server command: sets a constant data channel, a vessel dimension (in meters) the model uses.
    /// Each constant is kept in its setting, whose change is published, and in its channel.
    /// </summary>
    public class UpdateConstantChannelCmd : ICommand
    {
        private static readonly Dictionary<string, Action<Depth>> Constants = new Dictionary<string, Action<Depth>>
        {
            { "Const.TransducerOffset", depth => GlobalProperties.Instance.SounderKeelOffset = depth },
            { "Const.Draft", depth => GlobalProperties.Instance.VesselStatisticsDraft = depth }
        };

        private readonly string _channelName;
        private readonly double _value;

        /// <param name="channelName">Name of the constant channel, e.g. "Const.Draft".</param>
        /// <param name="value">The value, in meters.</param>
        public UpdateConstantChannelCmd(string channelName, double value)
        {
            _channelName = channelName;
            _value = value;
        }

        /// <summary>
        /// Sets the constant; refuses an unknown channel and a value that is no depth.
        /// </summary>
        public void Execute()
        {
            Action<Depth> setConstant;
            if (_channelName == null || !Constants.TryGetValue(_channelName, out setConstant))
            {
                throw new ArgumentException("No constant channel " + _channelName, "channelName");
            }
            if (double.IsNaN(_value) || double.IsInfinity(_value) || _value < 0)
            {
                throw new ArgumentOutOfRangeException("value", _value, "Not a depth: " + _channelName);
            }
            setConstant(Depth.Meters(_value));
            Torrimex.Navsuite.ChannelManager.ChannelManager.Instance.SetValue(_channelName, _value);
        }
    }
}
