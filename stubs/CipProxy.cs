// Stand-in for the remoting proxy of Torrimex's CIP hardware service (the console interface processor
// that drives the displays' backlights and the keypads). It keeps in memory the levels and key-beep mask
// it is given and answers with them; its firmware version, model name and keypads are read
// from Cip.txt beside the program.

using System.Linq;
using Torrimex.Cip.RemotingInterfaces;
using Torrimex.Navsuite.Stubs;

namespace Torrimex.Navsuite.HardwareServiceInterface
{
    /// <summary>
    /// Proxy of the CIP controller (stand-in: the state lives in memory and in Cip.txt).
    /// </summary>
    public class CipProxy
    {
        private const string StateFile = "Cip.txt";

        private byte _screenBacklightLevel = 100;
        private byte _screenBacklightLevelDigitalOnly = 100;
        private byte _keypadBacklightLevel = 100;
        private KeyBeepType[][] _keyBeepMask = Enumerable.Range(0, 4).Select(row => Enumerable.Repeat(KeyBeepType.Press, 4).ToArray()).ToArray();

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

        /// <summary>
        /// The firmware version and model name of the display processor.
        /// </summary>
        public void GetPCFirmwareVersion(out string firmwareVersion, out string modelName)
        {
            firmwareVersion = StandInFile.Value(StateFile, "PCFirmwareVersion");
            modelName = StandInFile.Value(StateFile, "PCModelName");
        }

        /// <summary>
        /// The keypads attached to the CIP.
        /// </summary>
        public KeypadDescriptor[] GetKeypads()
        {
            return StandInFile.Values(StateFile, "Keypad").Select(version => new KeypadDescriptor(version)).ToArray();
        }

        /// <summary>
        /// Backlight level (percent) of the keypads.
        /// </summary>
        public byte GetKeypadBacklightLevelConfig()
        {
            return _keypadBacklightLevel;
        }

        /// <summary>
        /// Sets the backlight level (percent) of the keypads.
        /// </summary>
        public void SetKeypadBacklightLevel(byte level)
        {
            _keypadBacklightLevel = level;
        }

        /// <summary>
        /// How each key of the 4 x 4 keypad beeps, by row and column.
        /// </summary>
        public KeyBeepType[][] GetKeyBeepMaskConfig()
        {
            return _keyBeepMask;
        }

        /// <summary>
        /// Sets how each key of the 4 x 4 keypad beeps, by row and column.
        /// </summary>
        public void SetKeyBeepMask(KeyBeepType[][] mask)
        {
            _keyBeepMask = mask;
        }
    }
}
