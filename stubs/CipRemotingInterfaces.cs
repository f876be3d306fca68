// Stand-in for the remoting interface types of Torrimex's CIP hardware service: the values passed to
// and from the service (display mode, key beeps, keypads).

namespace Torrimex.Cip.RemotingInterfaces
{
    /// <summary>
    /// How a key of a CIP keypad beeps.
    /// </summary>
    public enum KeyBeepType
    {
        Silent,
        Press,
        PressAndRelease,
        ConfigurableBeep,
        AlarmBeepButton
    }

    /// <summary>
    /// A keypad attached to the CIP.
    /// </summary>
    public class KeypadDescriptor
    {
        private readonly string _firmwareVersion;

        /// <param name="firmwareVersion">The keypad's firmware version.</param>
        public KeypadDescriptor(string firmwareVersion)
        {
            _firmwareVersion = firmwareVersion;
        }

        /// <summary>
        /// The keypad's firmware version.
        /// </summary>
        public string FirmwareVersion
        {
            get { return _firmwareVersion; }
        }
    }

    /// <summary>
    /// A display mode.
    /// </summary>
    public class CResolution
    {
        /// <param name="width">Width in pixels.</param>
        /// <param name="height">Height in pixels.</param>
        public CResolution(int width, int height)
        {
        }
    }
}
