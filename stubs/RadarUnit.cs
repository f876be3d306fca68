// Stand-in for the radar (the scanner unit on the network). It keeps in memory the installation
// settings it is given; its magnetron's operation time is read from Radar.txt beside the program.

using System.Globalization;

namespace Torrimex.Navsuite.Stubs
{
    /// <summary>
    /// The radar scanner unit (stand-in).
    /// </summary>
    public class RadarUnit
    {
        /// <summary>
        /// Hours the magnetron has run.
        /// </summary>
        public int OperationTime
        {
            get { return int.Parse(StandInFile.Value("Radar.txt", "OperationTime") ?? "0", CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Height of the antenna, in millimetres.
        /// </summary>
        public int AntennaHeight { get; set; }

        /// <summary>
        /// Parking bearing of an open-array antenna, in tenths of a degree.
        /// </summary>
        public int ParkPosition { get; set; }

        /// <summary>
        /// Scanner type code.
        /// </summary>
        public ushort ScannerType { get; set; }

        /// <summary>
        /// Zero-bearing offset, in azimuth counts.
        /// </summary>
        public ushort ZeroBearingOffset { get; set; }

        /// <summary>
        /// Zero-range offset.
        /// </summary>
        public int ZeroRangeOffset { get; set; }
    }
}
