using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Torrimex.Navsuite.Logging;
using Torrimex.Navsuite.TraceLoggingFilters;
using Welmelio.OP30;
using Welmelio.Pegasus;

namespace Torrimex.Navsuite.DeviceManagement
{
    /// <summary>
    /// The SimNet devices of this display: the OP30 keypads (which one is worked on, its levels, claiming
    /// it for this display) and the data sources, i.e. the devices on the bus sending each kind of data,
    /// of which this display uses the one selected for the kind.
    /// </summary>
    public class SimnetKeypadManager
    {
        /// <summary>
        /// Text of a list of data sources that has none.
        /// </summary>
        public const string TEXT_NO_DATA_SOURCES = "No data sources";

        private static readonly object _instanceLock = new object();
        private static SimnetKeypadManager _instance;
        private static readonly string[] _kinds = { "Compass", "WaterSpeed", "Position", "WindApparent", "WindCalculated", "Depth", "Temperature", "Environment", "DistanceLog" };

        private readonly OP30Manager _keypadManager = new OP30Manager();
        private readonly Dictionary<string, PegasusDataSource> _selected = new Dictionary<string, PegasusDataSource>();
        private readonly TraceLogFilter _traceDataSources = TraceLogFilters.SimNetDataSources;
        private string _selectedKeypadId;

        private SimnetKeypadManager()
        {
        }

        public static SimnetKeypadManager Instance
        {
            get
            {
                lock (_instanceLock)
                {
                    return _instance ?? (_instance = new SimnetKeypadManager());
                }
            }
        }

        /// <summary>Raised when the Compass sources or their selection change.</summary>
        public event EventHandler DataSourcesChangedCompass;
        /// <summary>Raised when the WaterSpeed sources or their selection change.</summary>
        public event EventHandler DataSourcesChangedWaterSpeed;
        /// <summary>Raised when the Position sources or their selection change.</summary>
        public event EventHandler DataSourcesChangedPosition;
        /// <summary>Raised when the WindApparent sources or their selection change.</summary>
        public event EventHandler DataSourcesChangedWindApparent;
        /// <summary>Raised when the WindCalculated sources or their selection change.</summary>
        public event EventHandler DataSourcesChangedWindCalculated;
        /// <summary>Raised when the Depth sources or their selection change.</summary>
        public event EventHandler DataSourcesChangedDepth;
        /// <summary>Raised when the Temperature sources or their selection change.</summary>
        public event EventHandler DataSourcesChangedTemperature;
        /// <summary>Raised when the Environment sources or their selection change.</summary>
        public event EventHandler DataSourcesChangedEnvironment;
        /// <summary>Raised when the DistanceLog sources or their selection change.</summary>
        public event EventHandler DataSourcesChangedDistanceLog;
        /// <summary>
        /// Raised when the automatic selection of the sources starts.
        /// </summary>
        public event EventHandler DataSourcesAutoSourceSelectionStarted;

        /// <summary>
        /// Raised when the automatic selection of the sources is done.
        /// </summary>
        public event EventHandler DatasourcesAutoSourceSelectionCompleted;

        /// <summary>
        /// Raised when the selections of this display are reset.
        /// </summary>
        public event EventHandler DatasourcesLocalResetStarted;

        #region Keypads
        /// <summary>
        /// The manager of the OP30 keypads on the bus.
        /// </summary>
        public OP30Manager KeypadManager
        {
            get { return _keypadManager; }
        }

        /// <summary>
        /// The keypad (unique id) whose levels are worked on.
        /// </summary>
        public string SelectedKeypadID
        {
            set { _selectedKeypadId = value; }
        }

        /// <summary>
        /// Beep level of the selected keypad; 0, and not set, while none on the bus is selected.
        /// </summary>
        public sbyte KeypadSoundLevel
        {
            get { return FindKeypadBySerialID(_selectedKeypadId)?.SoundLevel ?? 0; }
            set
            {
                IOP30Device keypad = FindKeypadBySerialID(_selectedKeypadId);
                if (keypad != null)
                {
                    keypad.SoundLevel = value;
                }
            }
        }

        /// <summary>
        /// Backlight level of the selected keypad; 0, and not set, while none on the bus is selected.
        /// </summary>
        public sbyte KeypadLightLevel
        {
            get { return FindKeypadBySerialID(_selectedKeypadId)?.LightLevel ?? 0; }
            set
            {
                IOP30Device keypad = FindKeypadBySerialID(_selectedKeypadId);
                if (keypad != null)
                {
                    keypad.LightLevel = value;
                }
            }
        }

        /// <summary>
        /// The keypad with a unique id; null when none has it.
        /// </summary>
        public IOP30Device FindKeypadBySerialID(string serialId)
        {
            return _keypadManager.GetOP30s().FirstOrDefault(k => k.Nmea2000UniqueId.ToString(CultureInfo.InvariantCulture) == serialId);
        }

        /// <summary>
        /// Makes a keypad beep and flash, to find it.
        /// </summary>
        public void IdentifyKeypad(string serialId)
        {
            FindKeypadBySerialID(serialId)?.Identify();
        }

        /// <summary>
        /// Makes a keypad control this display.
        /// </summary>
        public void ClaimKeypad(string serialId)
        {
            FindKeypadBySerialID(serialId)?.Claim(PegasusInterface.Instance.Nmea2000UniqueId);
        }
        #endregion

        #region Data sources
        /// <summary>The Compass sources (tag, name).</summary>
        public string[,] GetDataSourcesCompass() { return GetDataSources("Compass"); }
        /// <summary>Tag of the selected Compass source.</summary>
        public string GetSelectedSourceCompass() { return GetSelectedSource("Compass"); }
        /// <summary>Name of the selected Compass source.</summary>
        public string GetSelectedSourceTagCompass() { return GetSelectedSourceName("Compass"); }
        /// <summary>Selects the Compass source with a tag.</summary>
        public void SetSelectedSourceCompass(string value) { SetSelectedSource("Compass", value); }

        /// <summary>The WaterSpeed sources (tag, name).</summary>
        public string[,] GetDataSourcesWaterSpeed() { return GetDataSources("WaterSpeed"); }
        /// <summary>Tag of the selected WaterSpeed source.</summary>
        public string GetSelectedSourceWaterSpeed() { return GetSelectedSource("WaterSpeed"); }
        /// <summary>Name of the selected WaterSpeed source.</summary>
        public string GetSelectedSourceTagWaterSpeed() { return GetSelectedSourceName("WaterSpeed"); }
        /// <summary>Selects the WaterSpeed source with a tag.</summary>
        public void SetSelectedSourceWaterSpeed(string value) { SetSelectedSource("WaterSpeed", value); }

        /// <summary>The Position sources (tag, name).</summary>
        public string[,] GetDataSourcesPosition() { return GetDataSources("Position"); }
        /// <summary>Tag of the selected Position source.</summary>
        public string GetSelectedSourcePosition() { return GetSelectedSource("Position"); }
        /// <summary>Name of the selected Position source.</summary>
        public string GetSelectedSourceTagPosition() { return GetSelectedSourceName("Position"); }
        /// <summary>Selects the Position source with a tag.</summary>
        public void SetSelectedSourcePosition(string value) { SetSelectedSource("Position", value); }

        /// <summary>The WindApparent sources (tag, name).</summary>
        public string[,] GetDataSourcesWindApparent() { return GetDataSources("WindApparent"); }
        /// <summary>Tag of the selected WindApparent source.</summary>
        public string GetSelectedSourceWindApparent() { return GetSelectedSource("WindApparent"); }
        /// <summary>Name of the selected WindApparent source.</summary>
        public string GetSelectedSourceTagWindApparent() { return GetSelectedSourceName("WindApparent"); }
        /// <summary>Selects the WindApparent source with a tag.</summary>
        public void SetSelectedSourceWindApparent(string value) { SetSelectedSource("WindApparent", value); }

        /// <summary>The WindCalculated sources (tag, name).</summary>
        public string[,] GetDataSourcesWindCalculated() { return GetDataSources("WindCalculated"); }
        /// <summary>Tag of the selected WindCalculated source.</summary>
        public string GetSelectedSourceWindCalculated() { return GetSelectedSource("WindCalculated"); }
        /// <summary>Name of the selected WindCalculated source.</summary>
        public string GetSelectedSourceTagWindCalculated() { return GetSelectedSourceName("WindCalculated"); }
        /// <summary>Selects the WindCalculated source with a tag.</summary>
        public void SetSelectedSourceWindCalculated(string value) { SetSelectedSource("WindCalculated", value); }

        /// <summary>The Depth sources (tag, name).</summary>
        public string[,] GetDataSourcesDepth() { return GetDataSources("Depth"); }
        /// <summary>Tag of the selected Depth source.</summary>
        public string GetSelectedSourceDepth() { return GetSelectedSource("Depth"); }
        /// <summary>Name of the selected Depth source.</summary>
        public string GetSelectedSourceTagDepth() { return GetSelectedSourceName("Depth"); }
        /// <summary>Selects the Depth source with a tag.</summary>
        public void SetSelectedSourceDepth(string value) { SetSelectedSource("Depth", value); }

        /// <summary>The Temperature sources (tag, name).</summary>
        public string[,] GetDataSourcesTemperature() { return GetDataSources("Temperature"); }
        /// <summary>Tag of the selected Temperature source.</summary>
        public string GetSelectedSourceTemperature() { return GetSelectedSource("Temperature"); }
        /// <summary>Name of the selected Temperature source.</summary>
        public string GetSelectedSourceTagTemperature() { return GetSelectedSourceName("Temperature"); }
        /// <summary>Selects the Temperature source with a tag.</summary>
        public void SetSelectedSourceTemperature(string value) { SetSelectedSource("Temperature", value); }

        /// <summary>The Environment sources (tag, name).</summary>
        public string[,] GetDataSourcesEnvironment() { return GetDataSources("Environment"); }
        /// <summary>Tag of the selected Environment source.</summary>
        public string GetSelectedSourceEnvironment() { return GetSelectedSource("Environment"); }
        /// <summary>Name of the selected Environment source.</summary>
        public string GetSelectedSourceTagEnvironment() { return GetSelectedSourceName("Environment"); }
        /// <summary>Selects the Environment source with a tag.</summary>
        public void SetSelectedSourceEnvironment(string value) { SetSelectedSource("Environment", value); }

        /// <summary>The DistanceLog sources (tag, name).</summary>
        public string[,] GetDataSourcesDistanceLog() { return GetDataSources("DistanceLog"); }
        /// <summary>Tag of the selected DistanceLog source.</summary>
        public string GetSelectedSourceDistanceLog() { return GetSelectedSource("DistanceLog"); }
        /// <summary>Name of the selected DistanceLog source.</summary>
        public string GetSelectedSourceTagDistanceLog() { return GetSelectedSourceName("DistanceLog"); }
        /// <summary>Selects the DistanceLog source with a tag.</summary>
        public void SetSelectedSourceDistanceLog(string value) { SetSelectedSource("DistanceLog", value); }

        /// <summary>
        /// Selects for each kind of data the first device on the bus that sends it.
        /// </summary>
        public void SetAutoDataSourceSelection()
        {
            Raise(DataSourcesAutoSourceSelectionStarted);
            foreach (IGrouping<string, PegasusDataSource> kind in PegasusInterface.Instance.GetDataSources().GroupBy(s => s.Kind))
            {
                _selected[kind.Key] = kind.First();
                _traceDataSources.WriteLine(TraceLevel.Info, "Automatic selection: {0} from {1}", kind.Key, kind.First().Tag);
            }
            Raise(DatasourcesAutoSourceSelectionCompleted);
        }

        /// <summary>
        /// Forgets the sources this display has selected; the sources of every kind are then reported again.
        /// </summary>
        public void SetLocalResetDataSourceSelection()
        {
            Raise(DatasourcesLocalResetStarted);
            _selected.Clear();
            foreach (string kind in _kinds)
            {
                Raise(ChangedEvent(kind));
            }
        }

        /// <summary>
        /// Resets the selections of every display of the network: each goes back to the automatic selection.
        /// </summary>
        public void SetGlobalResetDataSourceSelection()
        {
            SetLocalResetDataSourceSelection();
            SetAutoDataSourceSelection();
        }

        /// <summary>
        /// The NMEA 2000 device instance of this display (0-252).
        /// </summary>
        public int GetSimNetDeviceInstanceID()
        {
            return PegasusInterface.Instance.DeviceInstance;
        }

        /// <summary>
        /// Sets the device instance of this display; values outside 0-252 are refused.
        /// </summary>
        public void SetSimNetDeviceInstanceID(string value)
        {
            int instance;
            if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out instance) || instance < 0 || instance > 252)
            {
                throw new ArgumentOutOfRangeException("value", value, "A device instance is 0-252");
            }
            PegasusInterface.Instance.DeviceInstance = (byte)instance;
        }

        /// <summary>
        /// The sources of a kind (tag, name); a single "no data sources" entry when there is none.
        /// </summary>
        private string[,] GetDataSources(string kind)
        {
            PegasusDataSource[] sources = PegasusInterface.Instance.GetDataSources().Where(s => s.Kind == kind).ToArray();
            if (sources.Length == 0)
            {
                return new string[,] { { string.Empty, TEXT_NO_DATA_SOURCES } };
            }
            string[,] list = new string[sources.Length, 2];
            for (int i = 0; i < sources.Length; i++)
            {
                list[i, 0] = sources[i].Tag;
                list[i, 1] = sources[i].Name;
            }
            return list;
        }

        /// <summary>
        /// Tag of the source selected for a kind; empty when none is.
        /// </summary>
        private string GetSelectedSource(string kind)
        {
            PegasusDataSource source;
            return _selected.TryGetValue(kind, out source) ? source.Tag : string.Empty;
        }

        /// <summary>
        /// Name of the source selected for a kind, also when it no longer sends; empty when none is selected.
        /// </summary>
        private string GetSelectedSourceName(string kind)
        {
            PegasusDataSource source;
            return _selected.TryGetValue(kind, out source) ? source.Name : string.Empty;
        }

        private void SetSelectedSource(string kind, string tag)
        {
            PegasusDataSource source = PegasusInterface.Instance.GetDataSources().FirstOrDefault(s => s.Kind == kind && s.Tag == tag);
            if (source == null)
            {
                _traceDataSources.WriteLine(TraceLevel.Warning, "No {0} source {1} on the bus", kind, tag);
                return;
            }
            _selected[kind] = source;
            Raise(ChangedEvent(kind));
        }

        private EventHandler ChangedEvent(string kind)
        {
            switch (kind)
            {
                case "Compass": return DataSourcesChangedCompass;
                case "WaterSpeed": return DataSourcesChangedWaterSpeed;
                case "Position": return DataSourcesChangedPosition;
                case "WindApparent": return DataSourcesChangedWindApparent;
                case "WindCalculated": return DataSourcesChangedWindCalculated;
                case "Depth": return DataSourcesChangedDepth;
                case "Temperature": return DataSourcesChangedTemperature;
                case "Environment": return DataSourcesChangedEnvironment;
                case "DistanceLog": return DataSourcesChangedDistanceLog;
                default: return null;
            }
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
