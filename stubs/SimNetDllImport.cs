// Stand-in for Torrimex's wrapper of the native SimNet library (SimNet.dll): this display's address on
// the SimNet bus and its identity number, from the "node" line of SimNetBus.txt.
using Welmelio.Pegasus;

namespace Torrimex.Navsuite.SimNetInterface
{
    public static class SimNetDllImport
    {
        /// <summary>
        /// This display's address on the bus.
        /// </summary>
        public static byte ubGetSimNetAddress()
        {
            return byte.Parse(SimNetBus.Node[1]);
        }

        /// <summary>
        /// This display's identity number (NMEA 2000 unique number).
        /// </summary>
        public static uint ulGetSimNetIdentityNumber()
        {
            return uint.Parse(SimNetBus.Node[0]);
        }
    }
}
