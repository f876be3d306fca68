// Stand-in for the Welmelio Pegasus SDK: the USB I/O computer that is this display's gateway to the
// SimNet (NMEA 2000) bus. It answers from SimNetBus.txt (its identity, versions, the devices sending
// data on the bus and the time of the position source); the device instance it is given is kept in memory.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace Welmelio.Pegasus
{
    /// <summary>
    /// Version of the USB I/O computer.
    /// </summary>
    public struct PegasusVersion
    {
        public byte major;
        public byte minor;
    }

    /// <summary>
    /// Descriptor of the USB I/O computer.
    /// </summary>
    public struct PegasusDescriptor
    {
        public PegasusVersion version;
    }

    /// <summary>
    /// A device on the bus sending one kind of data.
    /// </summary>
    public class PegasusDataSource
    {
        public string Kind;
        public string Tag;
        public string Name;
    }

    /// <summary>
    /// A time received from the bus.
    /// </summary>
    /// <param name="utc">The time, UTC.</param>
    public delegate void PegasusTimeHandler(DateTime utc);

    /// <summary>
    /// Error of the USB I/O computer.
    /// </summary>
    public class PegasusException : Exception
    {
        public PegasusException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// The USB I/O computer.
    /// </summary>
    public class PegasusInterface
    {
        private static readonly PegasusInterface _instance = new PegasusInterface();
        private const int TimeIntervalMs = 1000;

        private readonly string[] _node = SimNetBus.Node;
        private readonly Timer _timer;

        private PegasusInterface()
        {
            DeviceInstance = byte.Parse(_node[2]);
            _timer = new Timer(state => ReportPositionTime(), null, 0, TimeIntervalMs);
        }

        /// <summary>
        /// Raised every second with the time the position source (the GPS) sends: this machine's clock
        /// plus the seconds of the "time" line; not raised where the bus has no such line.
        /// </summary>
        public event PegasusTimeHandler PositionTimeReceived;

        private void ReportPositionTime()
        {
            PegasusTimeHandler received = PositionTimeReceived;
            foreach (string[] time in SimNetBus.Lines("time"))
            {
                if (received != null)
                {
                    received(DateTime.UtcNow.AddSeconds(double.Parse(time[0], CultureInfo.InvariantCulture)));
                }
            }
        }

        public static PegasusInterface Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The NMEA 2000 unique number of this display's gateway.
        /// </summary>
        public uint Nmea2000UniqueId
        {
            get { return uint.Parse(_node[0]); }
        }

        public PegasusDescriptor Descriptor
        {
            get
            {
                string[] version = _node[3].Split('.');
                return new PegasusDescriptor { version = new PegasusVersion { major = byte.Parse(version[0]), minor = byte.Parse(version[1]) } };
            }
        }

        public Version DllVersion
        {
            get { return new Version(_node[4]); }
        }

        public Version GoldBootloaderVersion
        {
            get { return new Version(_node[5]); }
        }

        public Version BootloaderVersion
        {
            get { return new Version(_node[6]); }
        }

        /// <summary>
        /// The NMEA 2000 device instance of the gateway.
        /// </summary>
        public byte DeviceInstance { get; set; }

        /// <summary>
        /// The devices on the bus and the kinds of data they send.
        /// </summary>
        public PegasusDataSource[] GetDataSources()
        {
            return SimNetBus.Lines("source").Select(f => new PegasusDataSource { Kind = f[0], Tag = f[1], Name = f[2] }).ToArray();
        }
    }
}
