using System;
using System.Collections.Generic;
using Torrimex.Navsuite.CommandQueue;

namespace Torrimex.Navsuite.Core.Commands
{
    /// <summary>
    /// Model server command: sets a constant data channel, a vessel dimension (in meters) the model uses.
    /// The setting that keeps the constant is stored by the caller once the command has succeeded.
    /// </summary>
    public class UpdateConstantChannelCmd : ICommand
    {
        private static readonly HashSet<string> Constants = new HashSet<string> { "Const.TransducerOffset", "Const.Draft" };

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
        /// Sets the constant channel; refuses an unknown channel and a value that is no depth.
        /// </summary>
        public void Execute()
        {
            if (_channelName == null || !Constants.Contains(_channelName))
            {
                throw new ArgumentException("No constant channel " + _channelName, "channelName");
            }
            if (double.IsNaN(_value) || double.IsInfinity(_value) || _value < 0)
            {
                throw new ArgumentOutOfRangeException("value", _value, "Not a depth: " + _channelName);
            }
            Torrimex.Navsuite.ChannelManager.ChannelManager.Instance.SetValue(_channelName, _value);
        }
    }
}
