using Torrimex.Navsuite.Stubs;

namespace Torrimex.Navsuite.SharedLocalModules
{
    /// <summary>
    /// Scanner type code of the radar (the keys of the System Setup's scanner list).
    /// </summary>
    public enum RadarScannerEnum : ushort
    {
    }

    /// <summary>
    /// The console's radar module: passes the installation settings to the radar and reads its counters.
    /// </summary>
    public class RadarHandler
    {
        private readonly RadarUnit _radar = new RadarUnit();

        /// <summary>
        /// Hours the radar's magnetron has run.
        /// </summary>
        public int OperationTime
        {
            get { return _radar.OperationTime; }
        }

        /// <summary>
        /// Height of the antenna above the water, in millimetres.
        /// </summary>
        public int AntennaHeight
        {
            set { _radar.AntennaHeight = value; }
        }

        /// <summary>
        /// Bearing the open-array antenna parks at, in tenths of a degree.
        /// </summary>
        public int ParkPosition
        {
            set { _radar.ParkPosition = value; }
        }

        /// <summary>
        /// Type of the scanner.
        /// </summary>
        public RadarScannerEnum ScanerType
        {
            set { _radar.ScannerType = (ushort)value; }
        }

        /// <summary>
        /// Zero-bearing offset of the antenna, in azimuth counts (0-4095).
        /// </summary>
        public ushort ZeroBearingOffset
        {
            set { _radar.ZeroBearingOffset = value; }
        }

        /// <summary>
        /// Zero-range offset of the radar.
        /// </summary>
        public int ZeroRangeOffset
        {
            set { _radar.ZeroRangeOffset = value; }
        }
    }
}
