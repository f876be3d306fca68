using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Torrimex.Navsuite.Applications.Dialog.SetUp;
using Torrimex.Navsuite.Data.LocalData;
using Torrimex.Navsuite.DataCaching;
using Torrimex.Navsuite.EventMediator;
using Torrimex.Navsuite.EventMediatorInterface;
using Torrimex.Navsuite.EventMediatorPublishableEvents;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.SetupProperties;
using Torrimex.Navsuite.Stubs;

namespace Torrimex.Navsuite.SharedLocalModules.AIS
{
    /// <summary>
    /// The console's AIS module: keeps the targets and safety-related messages the AIS receiver reports,
    /// works out each target's range, bearing, CPA, TCPA and danger from the own vessel's report, and gives
    /// the lists filtered and sorted as set. Its settings are the console's own (kept in
    /// <see cref="NavsuiteLocalSettings"/> as "AIS" + the property's name); the AIS settings shared by the
    /// network (enabled, CPA and TCPA limits, alarms) are in <see cref="GlobalProperties"/>.
    /// Its events come on the thread of the report (the receiver's) or of the setting changed.
    /// </summary>
    public class AISHandler
    {
        private const double EarthRadius = 6371000;

        private static readonly Dictionary<string, object> _defaults = new Dictionary<string, object>
        {
            { "FilterDistanceMax", Distance.NM(300).InMeters },
            { "FilterSpeedMin", 0.0 },
            { "FilterCargo", true },
            { "FilterHiSpeed", true },
            { "FilterPassenger", true },
            { "FilterTanker", true },
            { "FilterTug", true },
            { "FilterOther", true },
            { "DangerousOnly", false },
            { "ProjectedCourse", true },
            { "ProjectedTime", 10 },
            { "RangeRings", 0 },
            { "GoneTimeOutInSec", 600 },
            { "ShipListSortBy", AISDataSort.Range },
            { "SafetyMessagesListSortBy", AISMessageSort.Time }
        };

        private readonly AISReceiver _receiver;
        private readonly object _lock = new object();
        private readonly Dictionary<string, object> _settings = new Dictionary<string, object>(_defaults);
        private readonly Dictionary<uint, AISRemoteShipInfo> _ships = new Dictionary<uint, AISRemoteShipInfo>();
        private readonly List<AISSafetyMessage> _messages = new List<AISSafetyMessage>();
        private AISRemoteShipInfo _ownVessel;
        private int _messagesReceived;

        /// <summary>
        /// A handler of what a receiver reports, with the settings last stored on this console.
        /// </summary>
        public AISHandler(AISReceiver receiver)
        {
            NavsuiteLocalSettings stored = (NavsuiteLocalSettings)DataCache.Instance.GetDataSet(typeof(NavsuiteLocalSettings));
            lock (stored)
            {
                foreach (KeyValuePair<string, object> setting in _defaults)
                {
                    NavsuiteLocalSettings.LocalSettingsRow row = stored.LocalSettings.FindBySettingName("AIS" + setting.Key);
                    if (row != null)
                    {
                        Type type = setting.Value.GetType();
                        _settings[setting.Key] = type.IsEnum ? Enum.Parse(type, row.SettingValue) : Convert.ChangeType(row.SettingValue, type, CultureInfo.InvariantCulture);
                    }
                }
            }
            _receiver = receiver;
            _receiver.VesselReported += OnVesselReported;
            _receiver.SafetyMessageReported += OnSafetyMessageReported;
            EventMediatorFacade.Subscribe(this);
        }

        /// <summary>
        /// Raised when targets were reported or their filters changed.
        /// </summary>
        public event AISUpdateDelegate AISUpdateEvent;

        /// <summary>
        /// Raised when a safety-related message was received.
        /// </summary>
        public event AISUpdateSafetyMessageDelegate AISUpdateSafetyMessageEvent;

        /// <summary>
        /// AIS is switched on (global setting AISEnabled); while it is off, reports are ignored.
        /// </summary>
        public bool Enabled
        {
            get { return GlobalProperties.Instance.AISEnabled; }
        }

        /// <summary>Targets farther than this (meters) are not listed.</summary>
        public double FilterDistanceMax
        {
            get { return Get<double>(); }
            set { Set(value); }
        }

        /// <summary>Targets slower than this (meters per second) are not listed.</summary>
        public double FilterSpeedMin
        {
            get { return Get<double>(); }
            set { Set(value); }
        }

        /// <summary>Cargo vessels are listed.</summary>
        public bool FilterCargo
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        /// <summary>High-speed craft are listed.</summary>
        public bool FilterHiSpeed
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        /// <summary>Passenger vessels are listed.</summary>
        public bool FilterPassenger
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        /// <summary>Tankers are listed.</summary>
        public bool FilterTanker
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        /// <summary>Tugs and towing vessels are listed.</summary>
        public bool FilterTug
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        /// <summary>Vessels of the other types are listed.</summary>
        public bool FilterOther
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        /// <summary>Only dangerous targets are listed.</summary>
        public bool DangerousOnly
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        /// <summary>The chart draws each target's projected course.</summary>
        public bool ProjectedCourse
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        /// <summary>Length of the projected course, minutes (1-60).</summary>
        public int ProjectedTime
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        /// <summary>Number of range rings the chart draws round the own vessel (0-5).</summary>
        public int RangeRings
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        /// <summary>A target not reported for this long (seconds) is dropped.</summary>
        public int GoneTimeOutInSec
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        /// <summary>Sort order of the target list.</summary>
        public AISDataSort ShipListSortBy
        {
            get { return Get<AISDataSort>(); }
            set { Set(value); }
        }

        /// <summary>Sort order of the safety message list.</summary>
        public AISMessageSort SafetyMessagesListSortBy
        {
            get { return Get<AISMessageSort>(); }
            set { Set(value); }
        }

        /// <summary>Key (MMSI) of the target selected in the list.</summary>
        public string SelectedAISSourceKey { get; set; }

        /// <summary>Key of the message selected in the list.</summary>
        public string SelectedAISMsgKey { get; set; }

        /// <summary>Number of targets held (listed or not).</summary>
        public int AISObjectsCount
        {
            get
            {
                lock (_lock)
                {
                    Refresh();
                    return _ships.Count;
                }
            }
        }

        /// <summary>Number of safety messages held.</summary>
        public int AISMsgCount
        {
            get
            {
                lock (_lock)
                {
                    return _messages.Count;
                }
            }
        }

        /// <summary>
        /// The target of an MMSI, or null.
        /// </summary>
        public AISRemoteShipInfo Find(string mmsi)
        {
            uint key;
            lock (_lock)
            {
                Refresh();
                AISRemoteShipInfo ship;
                return uint.TryParse(mmsi, out key) && _ships.TryGetValue(key, out ship) ? ship : null;
            }
        }

        /// <summary>
        /// The message of a key, or null.
        /// </summary>
        public AISSafetyMessage GetMessage(string key)
        {
            lock (_lock)
            {
                return _messages.FirstOrDefault(m => m.Key == key);
            }
        }

        /// <summary>
        /// Deletes the safety messages.
        /// </summary>
        public void ClearMessages()
        {
            lock (_lock)
            {
                _messages.Clear();
                SelectedAISMsgKey = null;
            }
        }

        /// <summary>
        /// The rows of the target list: the targets that pass the filters, in the set order, each a string[]
        /// of its key (MMSI) and its cells (<see cref="AISFormatProvider"/> "aisrow").
        /// </summary>
        public ArrayList GetSortedAISSourcesStrings()
        {
            lock (_lock)
            {
                Refresh();
                IEnumerable<AISRemoteShipInfo> ships = _ships.Values.Where(IsListed).OrderBy(s => s.Mmsi);
                switch (ShipListSortBy)
                {
                    case AISDataSort.Range: ships = ships.OrderBy(s => s.Range); break;
                    case AISDataSort.CPA: ships = ships.OrderBy(s => s.Cpa); break;
                    case AISDataSort.TCPA: ships = ships.OrderBy(s => s.Tcpa >= 0 ? s.Tcpa : double.MaxValue); break;
                    case AISDataSort.Name: ships = ships.OrderBy(s => s.DisplayName, StringComparer.CurrentCultureIgnoreCase); break;
                }
                return Rows(ships, s => s.Mmsi.ToString());
            }
        }

        /// <summary>
        /// The rows of the safety message list, in the set order, each a string[] of its key and its cells
        /// (<see cref="AISFormatProvider"/> "aisrow").
        /// </summary>
        public ArrayList GetSortedAISMessagesStrings()
        {
            lock (_lock)
            {
                IEnumerable<AISSafetyMessage> messages = Enumerable.Reverse(_messages);
                if (SafetyMessagesListSortBy == AISMessageSort.Sender)
                {
                    messages = messages.OrderBy(m => m.Sender, StringComparer.CurrentCultureIgnoreCase);
                }
                return Rows(messages, m => m.Key);
            }
        }

        private static ArrayList Rows<T>(IEnumerable<T> items, Func<T, string> key)
        {
            AISFormatProvider format = new AISFormatProvider();
            return new ArrayList(items.Select(i => (key(i) + "\t" + string.Format(format, "{0:aisrow}", i)).Split('\t')).ToArray());
        }

        private bool IsListed(AISRemoteShipInfo ship)
        {
            bool typeListed;
            switch (ship.ShipType)
            {
                case AISShipType.Cargo: typeListed = FilterCargo; break;
                case AISShipType.HighSpeed: typeListed = FilterHiSpeed; break;
                case AISShipType.Passenger: typeListed = FilterPassenger; break;
                case AISShipType.Tanker: typeListed = FilterTanker; break;
                case AISShipType.Tug: typeListed = FilterTug; break;
                default: typeListed = FilterOther; break;
            }
            return typeListed && !(ship.Range > FilterDistanceMax) && ship.SpeedOverGround >= FilterSpeedMin && (ship.Dangerous || !DangerousOnly);
        }

        /// <summary>
        /// Drops the targets gone, and works out each one's range, bearing, CPA, TCPA and danger.
        /// </summary>
        private void Refresh()
        {
            DateTime goneBefore = DateTime.UtcNow.AddSeconds(-GoneTimeOutInSec);
            foreach (uint gone in _ships.Values.Where(s => s.LastSeen < goneBefore).Select(s => s.Mmsi).ToList())
            {
                _ships.Remove(gone);
            }
            if (_ownVessel == null)
            {
                return;
            }
            double cpaLimit = GlobalProperties.Instance.AISCPAMin;
            double tcpaLimit = GlobalProperties.Instance.AISTCPAMin * 60.0;
            double metersPerDegree = EarthRadius * Math.PI / 180;
            foreach (AISRemoteShipInfo ship in _ships.Values)
            {
                // On a plane tangent at the own vessel: position (x east, y north) and velocity relative to it.
                double x = ((ship.Longitude - _ownVessel.Longitude + 540) % 360 - 180) * metersPerDegree * Math.Cos(_ownVessel.Latitude * Math.PI / 180);
                double y = (ship.Latitude - _ownVessel.Latitude) * metersPerDegree;
                double vx = Velocity(ship, Math.Sin) - Velocity(_ownVessel, Math.Sin);
                double vy = Velocity(ship, Math.Cos) - Velocity(_ownVessel, Math.Cos);
                double closingSpeed2 = vx * vx + vy * vy;
                ship.Range = Math.Sqrt(x * x + y * y);
                ship.Bearing = (Math.Atan2(x, y) * 180 / Math.PI + 360) % 360;
                ship.Tcpa = closingSpeed2 > 0 ? -(x * vx + y * vy) / closingSpeed2 : 0;
                double t = Math.Max(ship.Tcpa, 0);
                ship.Cpa = Math.Sqrt(Math.Pow(x + vx * t, 2) + Math.Pow(y + vy * t, 2));
                ship.Dangerous = ship.Cpa <= cpaLimit && ship.Tcpa >= 0 && ship.Tcpa <= tcpaLimit;
            }
        }

        private static double Velocity(AISRemoteShipInfo ship, Func<double, double> component)
        {
            return ship.SpeedOverGround * component(ship.CourseOverGround * Math.PI / 180);
        }

        private static AISShipType ToShipType(int code)
        {
            switch (code / 10)
            {
                case 4: return AISShipType.HighSpeed;
                case 6: return AISShipType.Passenger;
                case 7: return AISShipType.Cargo;
                case 8: return AISShipType.Tanker;
                default: return code == 31 || code == 32 || code == 52 ? AISShipType.Tug : AISShipType.Other;
            }
        }

        private void OnVesselReported(bool ownVessel, uint mmsi, string name, int shipType, double latitude, double longitude, double courseOverGround, double speedOverGround)
        {
            if (!Enabled)
            {
                return;
            }
            lock (_lock)
            {
                AISRemoteShipInfo ship;
                if (ownVessel)
                {
                    ship = _ownVessel = _ownVessel ?? new AISRemoteShipInfo(mmsi);
                }
                else if (!_ships.TryGetValue(mmsi, out ship))
                {
                    ship = _ships[mmsi] = new AISRemoteShipInfo(mmsi);
                }
                ship.Name = name;
                ship.ShipType = ToShipType(shipType);
                ship.Latitude = latitude;
                ship.Longitude = longitude;
                ship.CourseOverGround = courseOverGround;
                ship.SpeedOverGround = Speed.Knots(speedOverGround).InMetersPerSecond;
                ship.LastSeen = DateTime.UtcNow;
            }
            OnUpdate();
        }

        private void OnSafetyMessageReported(uint mmsi, string text)
        {
            if (!Enabled)
            {
                return;
            }
            AISSafetyMessage message;
            lock (_lock)
            {
                AISRemoteShipInfo ship;
                string sender = _ships.TryGetValue(mmsi, out ship) ? ship.DisplayName : mmsi.ToString();
                message = new AISSafetyMessage((++_messagesReceived).ToString(), mmsi, sender, text, DateTime.UtcNow);
                _messages.Add(message);
            }
            AISUpdateSafetyMessageDelegate handler = AISUpdateSafetyMessageEvent;
            if (handler != null)
            {
                handler(this, new AISUpdateSafetyMessageEventArgs(message));
            }
        }

        private void OnUpdate()
        {
            AISUpdateDelegate handler = AISUpdateEvent;
            if (handler != null)
            {
                handler(this, new AISUpdateDataEventArgs());
            }
        }

        /// <summary>
        /// Restores the console's AIS settings to their defaults.
        /// </summary>
        [EventHandler(typeof(AISRestoreLocalSettingsEventArgs))]
        private void OnRestoreLocalSettings()
        {
            foreach (KeyValuePair<string, object> setting in _defaults)
            {
                Set(setting.Value, setting.Key);
            }
        }

        private T Get<T>([System.Runtime.CompilerServices.CallerMemberName] string name = null)
        {
            lock (_lock)
            {
                return (T)_settings[name];
            }
        }

        /// <summary>
        /// Stores a setting on this console; the lists change with it.
        /// </summary>
        private void Set(object value, [System.Runtime.CompilerServices.CallerMemberName] string name = null)
        {
            lock (_lock)
            {
                _settings[name] = value;
            }
            DataCache.Instance.AccessDataCache(new UpdateNavsuiteLocalSettings("AIS" + name, Convert.ToString(value, CultureInfo.InvariantCulture)));
            OnUpdate();
        }
    }
}
