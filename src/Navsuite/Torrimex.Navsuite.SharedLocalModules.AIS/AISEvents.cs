using System;

namespace Torrimex.Navsuite.SharedLocalModules.AIS
{
    /// <summary>
    /// Handler of <see cref="AISHandler.AISUpdateEvent"/>.
    /// </summary>
    public delegate void AISUpdateDelegate(object sender, AISUpdateDataEventArgs e);

    /// <summary>
    /// Handler of <see cref="AISHandler.AISUpdateSafetyMessageEvent"/>.
    /// </summary>
    public delegate void AISUpdateSafetyMessageDelegate(object sender, AISUpdateSafetyMessageEventArgs e);

    /// <summary>
    /// Arguments of <see cref="AISHandler.AISUpdateEvent"/>: the targets or their filters changed.
    /// </summary>
    public class AISUpdateDataEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Arguments of <see cref="AISHandler.AISUpdateSafetyMessageEvent"/>.
    /// </summary>
    public class AISUpdateSafetyMessageEventArgs : EventArgs
    {
        /// <param name="message">The message received.</param>
        public AISUpdateSafetyMessageEventArgs(AISSafetyMessage message)
        {
            Message = message;
        }

        /// <summary>
        /// The message received.
        /// </summary>
        public AISSafetyMessage Message { get; private set; }
    }
}
