using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Torrimex.Navsuite.ChannelManager
{
    /// <summary>
    /// The data channels of this program: named values (e.g. "Const.Draft", the vessel's draft in
    /// metres), each with the time it was last set. The model server's commands set them; the data
    /// channel diagnostics dump them.
    /// </summary>
    public class ChannelManager
    {
        private static readonly ChannelManager _instance = new ChannelManager();

        private readonly SortedDictionary<string, KeyValuePair<object, DateTime>> _channels = new SortedDictionary<string, KeyValuePair<object, DateTime>>();

        private ChannelManager()
        {
        }

        /// <summary>
        /// The channels of this process.
        /// </summary>
        public static ChannelManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Sets a channel's value, adding the channel where there is none of that name.
        /// </summary>
        public void SetValue(string channelName, object value)
        {
            lock (_channels)
            {
                _channels[channelName] = new KeyValuePair<object, DateTime>(value, DateTime.Now);
            }
        }

        /// <summary>
        /// The channels whose names the filter matches, in name order, one "name = value (time set)" a line.
        /// </summary>
        public string GetSnapshot(Regex filter)
        {
            StringBuilder snapshot = new StringBuilder();
            lock (_channels)
            {
                foreach (KeyValuePair<string, KeyValuePair<object, DateTime>> channel in _channels)
                {
                    if (filter.IsMatch(channel.Key))
                    {
                        snapshot.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} = {1} ({2:yyyy-MM-dd HH:mm:ss})", channel.Key, channel.Value.Key, channel.Value.Value));
                    }
                }
            }
            return snapshot.ToString();
        }
    }
}
