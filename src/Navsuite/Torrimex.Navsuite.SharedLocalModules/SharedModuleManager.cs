using System;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.SharedLocalModules.AIS;
using Torrimex.Navsuite.Stubs;

namespace Torrimex.Navsuite.SharedLocalModules
{
    /// <summary>
    /// Access to the console-local shared modules.
    /// </summary>
    public static class SharedModuleManager
    {
        private static readonly UIModeHandler _uiModeHandler = new UIModeHandler();
        private static readonly Lazy<AISHandler> _aisHandler = new Lazy<AISHandler>(StartAIS);
        private static readonly RadarHandler _radarHandler = new RadarHandler();

        /// <summary>
        /// Holder of the current UI interaction mode.
        /// </summary>
        public static UIModeHandler UIModeHandler
        {
            get { return _uiModeHandler; }
        }

        /// <summary>
        /// The AIS module, fed by the AIS receiver from its first use on.
        /// </summary>
        public static AISHandler AISHandler
        {
            get { return _aisHandler.Value; }
        }

        private static AISHandler StartAIS()
        {
            AISReceiver receiver = new AISReceiver(AISReceiver.DefaultTargetsFile);
            AISHandler handler = new AISHandler(receiver);
            receiver.Start();
            return handler;
        }

        /// <summary>
        /// The console's radar module.
        /// </summary>
        public static RadarHandler RadarHandler
        {
            get { return _radarHandler; }
        }
    }

    /// <summary>
    /// Holds the current UI interaction mode of the console.
    /// </summary>
    public class UIModeHandler
    {
        /// <summary>
        /// The current UI interaction mode.
        /// </summary>
        public UIMode Mode { get; set; }
    }
}
