using System;

namespace Torrimex.Navsuite.SharedLocalModules.AIS
{
    /// <summary>
    /// One safety-related message received from a vessel. Formatted by <see cref="AISFormatProvider"/>.
    /// </summary>
    public class AISSafetyMessage
    {
        /// <param name="key">The message's key in the list.</param>
        /// <param name="mmsi">The sender's MMSI.</param>
        /// <param name="sender">The sender's name, or its MMSI when not known.</param>
        /// <param name="text">The message text.</param>
        /// <param name="received">When it was received (UTC).</param>
        public AISSafetyMessage(string key, uint mmsi, string sender, string text, DateTime received)
        {
            Key = key;
            Mmsi = mmsi;
            Sender = sender;
            Text = text;
            Received = received;
        }

        /// <summary>The message's key in the list (its number in the order received).</summary>
        public string Key { get; private set; }

        /// <summary>The sender's MMSI.</summary>
        public uint Mmsi { get; private set; }

        /// <summary>The sender's name, or its MMSI when not known.</summary>
        public string Sender { get; private set; }

        /// <summary>The message text.</summary>
        public string Text { get; private set; }

        /// <summary>When it was received (UTC).</summary>
        public DateTime Received { get; private set; }
    }
}
