using Torrimex.Navsuite.Common;

namespace Torrimex.Navsuite.SharedLocalModules
{
    /// <summary>
    /// Access to the console-local shared modules.
    /// </summary>
    public static class SharedModuleManager
    {
        private static readonly UIModeHandler _uiModeHandler = new UIModeHandler();

        /// <summary>
        /// Holder of the current UI interaction mode.
        /// </summary>
        public static UIModeHandler UIModeHandler
        {
            get { return _uiModeHandler; }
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
