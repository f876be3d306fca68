// Stand-in for the remoting proxy of Torrimex's CIP hardware service (the console interface processor
// that drives the displays' backlights). It keeps in memory the levels it is given and answers with them.

namespace Torrimex.Navsuite.HardwareServiceInterface
{
    /// <summary>
    /// Proxy of the CIP controller (stand-in: the levels live in memory).
    /// </summary>
    public class CipProxy
    {
        private byte _screenBacklightLevel = 100;
        private byte _screenBacklightLevelDigitalOnly = 100;

        /// <summary>
        /// Backlight level (percent) of the first display.
        /// </summary>
        public byte GetScreenBacklightLevel()
        {
            return _screenBacklightLevel;
        }

        /// <summary>
        /// Sets the backlight level (percent) of the first display.
        /// </summary>
        public void SetScreenBacklightLevel(byte level)
        {
            _screenBacklightLevel = level;
        }

        /// <summary>
        /// Backlight level (percent) of the second, digital-only display.
        /// </summary>
        public byte GetScreenBacklightLevelDigitalOnly()
        {
            return _screenBacklightLevelDigitalOnly;
        }

        /// <summary>
        /// Sets the backlight level (percent) of the second, digital-only display.
        /// </summary>
        public void SetScreenBacklightLevelDigitalOnly(byte level)
        {
            _screenBacklightLevelDigitalOnly = level;
        }
    }
}
