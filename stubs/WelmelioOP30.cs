// Stand-in for the Welmelio OP30 SDK: the OP30 keypads on the SimNet bus, read from SimNetBus.txt. A
// command to a keypad (claim) leaves it dirty until its answer comes back over the bus, a moment later;
// claims and levels are kept in memory.
using System;
using System.Linq;
using System.Threading;
using Welmelio.Pegasus;

namespace Welmelio.OP30
{
    /// <summary>
    /// Arguments of the keypad events.
    /// </summary>
    public class OP30EventArgs : EventArgs
    {
        public OP30EventArgs(IOP30Device device)
        {
            Device = device;
        }

        public IOP30Device Device { get; private set; }
    }

    /// <summary>
    /// One OP30 keypad.
    /// </summary>
    public interface IOP30Device
    {
        uint Nmea2000UniqueId { get; }
        string ManufacturersSoftwareVersionCode { get; }

        /// <summary>
        /// Unique id of the display the keypad controls (0: none).
        /// </summary>
        uint MasterId { get; }

        bool Claimed { get; }

        /// <summary>
        /// A command was sent and its answer has not come back yet.
        /// </summary>
        bool IsDirty { get; }

        sbyte SoundLevel { get; set; }
        sbyte LightLevel { get; set; }

        /// <summary>
        /// Asks the keypad to show itself (it beeps and flashes).
        /// </summary>
        void Identify();

        /// <summary>
        /// Makes the keypad control the display with a unique id.
        /// </summary>
        void Claim(uint masterId);
    }

    /// <summary>
    /// The keypads found on the bus.
    /// </summary>
    public class OP30Manager
    {
        private const int BusAnswerMilliseconds = 100;
        private readonly Keypad[] _keypads;

        public OP30Manager()
        {
            _keypads = SimNetBus.Lines("keypad").Select(f => new Keypad(this, uint.Parse(f[0]), f[1], uint.Parse(f[2]))).ToArray();
        }

        public event EventHandler<OP30EventArgs> NewOP30Found;
        public event EventHandler<OP30EventArgs> OP30Timeout;
        public event EventHandler<OP30EventArgs> OP30Changed;

        public IOP30Device[] GetOP30s()
        {
            return _keypads.ToArray<IOP30Device>();
        }

        private class Keypad : IOP30Device
        {
            private readonly OP30Manager _manager;
            private Timer _answer;

            public Keypad(OP30Manager manager, uint id, string version, uint masterId)
            {
                _manager = manager;
                Nmea2000UniqueId = id;
                ManufacturersSoftwareVersionCode = version;
                MasterId = masterId;
                SoundLevel = 5;
                LightLevel = 5;
            }

            public uint Nmea2000UniqueId { get; private set; }
            public string ManufacturersSoftwareVersionCode { get; private set; }
            public uint MasterId { get; private set; }
            public bool IsDirty { get; private set; }
            public sbyte SoundLevel { get; set; }
            public sbyte LightLevel { get; set; }

            public bool Claimed
            {
                get { return MasterId != 0; }
            }

            public void Identify()
            {
                // The keypad beeps and flashes: there is none here to do so.
            }

            public void Claim(uint masterId)
            {
                IsDirty = true;
                _answer = new Timer(delegate
                {
                    MasterId = masterId;
                    IsDirty = false;
                    EventHandler<OP30EventArgs> changed = _manager.OP30Changed;
                    if (changed != null)
                    {
                        changed(_manager, new OP30EventArgs(this));
                    }
                }, null, BusAnswerMilliseconds, Timeout.Infinite);
            }
        }
    }
}
