using System.Net.NetworkInformation;

namespace Torrimex.Navsuite.Common
{
    /// <summary>
    /// Tells whether this console is on the network.
    /// </summary>
    public class NetworkAvailabilityHandler
    {
        private static readonly NetworkAvailabilityHandler _instance = new NetworkAvailabilityHandler();

        private NetworkAvailabilityHandler()
        {
        }

        /// <summary>
        /// The handler of this process.
        /// </summary>
        public static NetworkAvailabilityHandler Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// A network connection other than the loopback is up.
        /// </summary>
        public bool IsNetworkAvailable
        {
            get { return NetworkInterface.GetIsNetworkAvailable(); }
        }
    }
}
