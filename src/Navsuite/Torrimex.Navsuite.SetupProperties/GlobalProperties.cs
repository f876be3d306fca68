using System;
using System.Data;
using System.Globalization;
using System.Runtime.CompilerServices;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Data.GlobalData;
using Torrimex.Navsuite.DataCaching;
using Torrimex.Navsuite.EventMediator;
using Torrimex.Navsuite.EventMediatorPublishableEvents;
using Torrimex.Navsuite.Geo;

namespace Torrimex.Navsuite.SetupProperties
{
    /// <summary>
    /// The global setup properties. Each is kept in the global settings data set
    /// (<see cref="GlobalSettingsData"/>, row named as the property) through the data cache, which saves
    /// it; a setter publishes the setting's ...ChangedEventArgs, where there is one, through the event mediator.
    /// </summary>
    public class GlobalProperties
    {
        private static readonly GlobalProperties _instance = new GlobalProperties();

        private GlobalProperties()
        {
        }

        /// <summary>
        /// The global properties of this process.
        /// </summary>
        public static GlobalProperties Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The AISCPA min setting.
        /// </summary>
        public double AISCPAMin
        {
            get { return Get<double>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The AIS dangerous ship alarm setting.
        /// </summary>
        public bool AISDangerousShipAlarm
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The AIS enabled setting.
        /// </summary>
        public bool AISEnabled
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The AIS lost ship alarm on setting.
        /// </summary>
        public bool AISLostShipAlarmOn
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The AISMMSI setting.
        /// </summary>
        public uint AISMMSI
        {
            get { return Get<uint>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The AIS proximity alarm on setting.
        /// </summary>
        public bool AISProximityAlarmOn
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The AIS proximity radius setting.
        /// </summary>
        public double AISProximityRadius
        {
            get { return Get<double>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The AIS simulation on setting.
        /// </summary>
        public bool AISSimulationOn
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The AISTCPA min setting.
        /// </summary>
        public int AISTCPAMin
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The charting deep contour setting (stored in meters).
        /// </summary>
        public Depth ChartingDeepContour
        {
            get { return Depth.Meters(Get<double>()); }
            set { Set(value.InMeters, new ChartingDeepContourChangedEventArgs(value)); }
        }

        /// <summary>
        /// The charting default event mark icon setting (stored as "icon id|colour id").
        /// </summary>
        public IconDescriptor ChartingDefaultEventMarkIcon
        {
            get { return ToIcon(Get<string>()); }
            set { Set(value.IconID + "|" + value.ColorID, new ChartingDefaultEventMarkIconChangedEventArgs(value)); }
        }

        /// <summary>
        /// The charting default waypoint icon setting (stored as "icon id|colour id").
        /// </summary>
        public IconDescriptor ChartingDefaultWaypointIcon
        {
            get { return ToIcon(Get<string>()); }
            set { Set(value.IconID + "|" + value.ColorID, new ChartingDefaultWaypointIconChangedEventArgs(value)); }
        }

        /// <summary>
        /// The charting guard zone angle setting.
        /// </summary>
        public int ChartingGuardZoneAngle
        {
            get { return Get<int>(); }
            set { Set(value, new ChartingGuardZoneAngleChangedEventArgs(value)); }
        }

        /// <summary>
        /// The charting guard zone prediction time setting.
        /// </summary>
        public int ChartingGuardZonePredictionTime
        {
            get { return Get<int>(); }
            set { Set(value, new ChartingGuardZonePredictionTimeChangedEventArgs(value)); }
        }

        /// <summary>
        /// The charting highlight danger setting.
        /// </summary>
        public bool ChartingHighlightDanger
        {
            get { return Get<bool>(); }
            set { Set(value, new ChartingHighlightDangerChangedEventArgs(value)); }
        }

        /// <summary>
        /// The charting radar overscan setting.
        /// </summary>
        public int ChartingRadarOverscan
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The charting safety contour setting (stored in meters).
        /// </summary>
        public Depth ChartingSafetyContour
        {
            get { return Depth.Meters(Get<double>()); }
            set { Set(value.InMeters, new ChartingSafetyContourChangedEventArgs(value)); }
        }

        /// <summary>
        /// The charting sound warning setting.
        /// </summary>
        public bool ChartingSoundWarning
        {
            get { return Get<bool>(); }
            set { Set(value, new ChartingSoundWarningChangedEventArgs(value)); }
        }

        /// <summary>
        /// The entertainment eject CD setting.
        /// </summary>
        public bool EntertainmentEjectCD
        {
            get { return Get<bool>(); }
            set { Set(value, new EntertainmentEjectCDChangedEventArgs(value)); }
        }

        /// <summary>
        /// The entertainment music library location setting.
        /// </summary>
        public string EntertainmentMusicLibraryLocation
        {
            get { return Get<string>(); }
            set { Set(value, new MusicLibraryChangedEventArgs(value)); }
        }

        /// <summary>
        /// The entertainment video library location setting.
        /// </summary>
        public string EntertainmentVideoLibraryLocation
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The entertainment WMA bitrate setting.
        /// </summary>
        public RecordCDBitRateSetting EntertainmentWMABitrate
        {
            get { return Get<RecordCDBitRateSetting>(); }
            set { Set(value, new EntertainmentWMABitrateChangedEventArgs(value)); }
        }

        /// <summary>
        /// The fuel dual tanks setting.
        /// </summary>
        public bool FuelDualTanks
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The fuel number of engines setting.
        /// </summary>
        public int FuelNumberOfEngines
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The fuel port engine flow damping setting.
        /// </summary>
        public int FuelPortEngineFlowDamping
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The fuel port tank alarm setting.
        /// </summary>
        public int FuelPortTankAlarm
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The fuel port tank set remaining setting.
        /// </summary>
        public int FuelPortTankSetRemaining
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The fuel port tank size setting.
        /// </summary>
        public int FuelPortTankSize
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The fuel starboard engine flow damping setting.
        /// </summary>
        public int FuelStarboardEngineFlowDamping
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The fuel starboard tank alarm setting.
        /// </summary>
        public int FuelStarboardTankAlarm
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The fuel starboard tank set remaining setting.
        /// </summary>
        public int FuelStarboardTankSetRemaining
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The fuel starboard tank size setting.
        /// </summary>
        public int FuelStarboardTankSize
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The heading priority setting.
        /// </summary>
        public BearingMode HeadingPriority
        {
            get { return Get<BearingMode>(); }
            set { Set(value, new InstallationHeadingPriorityChangedEventArgs(value)); }
        }

        /// <summary>
        /// The installation NMEA baud rate setting.
        /// </summary>
        public int InstallationNMEABaudRate
        {
            get { return Get<int>(); }
            set { Set(value, new InstallationNMEABaudRateChangedEventArgs(value)); }
        }

        /// <summary>
        /// The navigation angle delay setting (stored in degrees).
        /// </summary>
        public Angle NavigationAngleDelay
        {
            get { return Angle.Deg(Get<double>()); }
            set { Set(value.InDeg, new NavigationAngleDelayChangedEventArgs(value)); }
        }

        /// <summary>
        /// The navigation at end of route setting.
        /// </summary>
        public AtEndOfRoute NavigationAtEndOfRoute
        {
            get { return Get<AtEndOfRoute>(); }
            set { Set(value, new NavigationKeepNavigatingAtEndOfRouteChangedEventArgs(value)); }
        }

        /// <summary>
        /// The navigation center circle to update setting.
        /// </summary>
        public int NavigationCenterCircleToUpdate
        {
            get { return Get<int>(); }
            set { Set(value, new NavigationCenterCircleToUpdateChangedEventArgs(value)); }
        }

        /// <summary>
        /// The navigation GRI index setting.
        /// </summary>
        public short NavigationGRIIndex
        {
            get { return Get<short>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The navigation look ahead distance setting.
        /// </summary>
        public int NavigationLookAheadDistance
        {
            get { return Get<int>(); }
            set { Set(value, new NavigationLookAheadDistanceChangedEventArgs(value)); }
        }

        /// <summary>
        /// The navigation phantom loran setting.
        /// </summary>
        public bool NavigationPhantomLoran
        {
            get { return Get<bool>(); }
            set { Set(value, new NavigationPhantomLoranChangedEventArgs(value)); }
        }

        /// <summary>
        /// The navigation predictor length setting.
        /// </summary>
        public int NavigationPredictorLength
        {
            get { return Get<int>(); }
            set { Set(value, new NavigationPredictorLengthChangedEventArgs(value)); }
        }

        /// <summary>
        /// The navigation T ds setting.
        /// </summary>
        public string NavigationTDs
        {
            get { return Get<string>(); }
            set { Set(value, new NavigationTDsChangedEventArgs(value)); }
        }

        /// <summary>
        /// The navigation waypoint arrival distance setting (stored in meters).
        /// </summary>
        public Distance NavigationWaypointArrivalDistance
        {
            get { return Distance.Meters(Get<double>()); }
            set { Set(value.InMeters, new NavigationWaypointArrivalDistanceChangedEventArgs(value)); }
        }

        /// <summary>
        /// The position autopilot mode setting.
        /// </summary>
        public BearingMode PositionAutopilotMode
        {
            get { return Get<BearingMode>(); }
            set { Set(value, new PositionAutopilotModeChangedEventArgs(value)); }
        }

        /// <summary>
        /// The position bearing mode setting.
        /// </summary>
        public BearingMode PositionBearingMode
        {
            get { return Get<BearingMode>(); }
            set { Set(value, new PositionBearingModeChangedEventArgs(value)); }
        }

        /// <summary>
        /// The position DGPS beacon baud rate setting.
        /// </summary>
        public int PositionDGPSBeaconBaudRate
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The position DGPS becon frequency setting.
        /// </summary>
        public int PositionDGPSBeconFrequency
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The position DGPS data timeout setting.
        /// </summary>
        public int PositionDGPSDataTimeout
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The position DGPS differential operation setting.
        /// </summary>
        public DifferentialOperation PositionDGPSDifferentialOperation
        {
            get { return Get<DifferentialOperation>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The position GPS speed averaging setting.
        /// </summary>
        public int PositionGPSSpeedAveraging
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The position lowest sat elevation setting.
        /// </summary>
        public int PositionLowestSatElevation
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The position position source setting.
        /// </summary>
        public PositionSource PositionPositionSource
        {
            get { return Get<PositionSource>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The radar antenna height setting (stored in meters).
        /// </summary>
        public Distance RadarAntennaHeight
        {
            get { return Distance.Meters(Get<double>()); }
            set { Set(value.InMeters, new RadarAntennaHeightChangedEventArgs(value)); }
        }

        /// <summary>
        /// The radar open array parking angle setting (stored in degrees).
        /// </summary>
        public Angle RadarOpenArrayParkingAngle
        {
            get { return Angle.Deg(Get<double>()); }
            set { Set(value.InDeg, new RadarOpenArrayParkingAngleChangedEventArgs(value)); }
        }

        /// <summary>
        /// The radar overscan setting.
        /// </summary>
        public int RadarOverscan
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The radar power on action setting.
        /// </summary>
        public PowerOnAction RadarPowerOnAction
        {
            get { return Get<PowerOnAction>(); }
            set { Set(value, new RadarPowerOnActionChangedEventArgs(value)); }
        }

        /// <summary>
        /// The radar range offset setting.
        /// </summary>
        public int RadarRangeOffset
        {
            get { return Get<int>(); }
            set { Set(value, new RadarRangeOffsetChangedEventArgs(value)); }
        }

        /// <summary>
        /// The radar scanner type setting.
        /// </summary>
        public ScannerType RadarScannerType
        {
            get { return Get<ScannerType>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The radar target pixel stretch size setting.
        /// </summary>
        public int RadarTargetPixelStretchSize
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The radar target stretch enabled setting.
        /// </summary>
        public bool RadarTargetStretchEnabled
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The radar target stretch min radius setting.
        /// </summary>
        public int RadarTargetStretchMinRadius
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The radar target stretch signal threshold setting.
        /// </summary>
        public int RadarTargetStretchSignalThreshold
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The radar zero azimuth setting.
        /// </summary>
        public ushort RadarZeroAzimuth
        {
            get { return Get<ushort>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The simulate mode setting.
        /// </summary>
        public SimulateModeEnum SimulateMode
        {
            get { return Get<SimulateModeEnum>(); }
            set { Set(value, new SimulateModeChangedEventArgs(value)); }
        }

        /// <summary>
        /// The simulate speed setting (stored in meters per second).
        /// </summary>
        public Speed SimulateSpeed
        {
            get { return Speed.MetersPerSecond(Get<double>()); }
            set { Set(value.InMetersPerSecond, new SimulateSpeedChangedEventArgs(value)); }
        }

        /// <summary>
        /// The smart craft data setting.
        /// </summary>
        public bool SmartCraftData
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The smart craft number of engines setting.
        /// </summary>
        public short SmartCraftNumberOfEngines
        {
            get { return Get<short>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The smart craft speed input setting.
        /// </summary>
        public SpeedInput SmartCraftSpeedInput
        {
            get { return Get<SpeedInput>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The sounder keel offset setting (stored in meters).
        /// </summary>
        public Depth SounderKeelOffset
        {
            get { return Depth.Meters(Get<double>()); }
            set { Set(value.InMeters, new SounderKeelOffsetChangedEventArgs(value)); }
        }

        /// <summary>
        /// The sounder recieve filter setting.
        /// </summary>
        public SounderRecieveFilterEnum SounderRecieveFilter
        {
            get { return Get<SounderRecieveFilterEnum>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The sounder speed filter setting (stored in meters per second).
        /// </summary>
        public Speed SounderSpeedFilter
        {
            get { return Speed.MetersPerSecond(Get<double>()); }
            set { Set(value.InMetersPerSecond, new SounderSpeedFilterChangedEventArgs(value)); }
        }

        /// <summary>
        /// The sounder speed offset setting (stored in meters per second).
        /// </summary>
        public Speed SounderSpeedOffset
        {
            get { return Speed.MetersPerSecond(Get<double>()); }
            set { Set(value.InMetersPerSecond, new SounderSpeedOffsetChangedEventArgs(value)); }
        }

        /// <summary>
        /// The sounder water temperature filter setting.
        /// </summary>
        public double SounderWaterTemperatureFilter
        {
            get { return Get<double>(); }
            set { Set(value, new SounderWaterTemperatureFilterChangedEventArgs(value)); }
        }

        /// <summary>
        /// The sounder water temperature offset setting.
        /// </summary>
        public double SounderWaterTemperatureOffset
        {
            get { return Get<double>(); }
            set { Set(value, new SounderWaterTemperatureOffsetChangedEventArgs(value)); }
        }

        /// <summary>
        /// The system date format setting.
        /// </summary>
        public string SystemDateFormat
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The system time zone setting.
        /// </summary>
        public string SystemTimeZone
        {
            get { return Get<string>(); }
            set { Set(value, new SystemTimeZoneChangedEventArgs(value)); }
        }

        /// <summary>
        /// The tracks cross track setting (stored in meters).
        /// </summary>
        public Distance TracksCrossTrack
        {
            get { return Distance.Meters(Get<double>()); }
            set { Set(value.InMeters, new TracksCrossTrackChangedEventArgs(value)); }
        }

        /// <summary>
        /// The tracks distance to create setting (stored in meters).
        /// </summary>
        public Distance TracksDistanceToCreate
        {
            get { return Distance.Meters(Get<double>()); }
            set { Set(value.InMeters, new TracksDistanceToCreateChangedEventArgs(value)); }
        }

        /// <summary>
        /// The tracks max track points setting.
        /// </summary>
        public int TracksMaxTrackPoints
        {
            get { return Get<int>(); }
            set { Set(value, new TracksMaxTrackPointsChangedEventArgs(value)); }
        }

        /// <summary>
        /// The tracks record vessel tracks setting; set by the data cache server's TrackCmd.
        /// </summary>
        public bool TracksRecordVesselTracks
        {
            get { return Get<bool>(); }
            internal set { Set(value, new TracksRecordVesselTracksChangedEventArgs(value)); }
        }

        /// <summary>
        /// The vessel statistics beam setting.
        /// </summary>
        public int VesselStatisticsBeam
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The vessel statistics cruising speed setting (stored in meters per second).
        /// </summary>
        public Speed VesselStatisticsCruisingSpeed
        {
            get { return Speed.MetersPerSecond(Get<double>()); }
            set { Set(value.InMetersPerSecond, new VesselStatisticsCruisingSpeedChangedEventArgs(value)); }
        }

        /// <summary>
        /// The vessel statistics draft setting (stored in meters).
        /// </summary>
        public Depth VesselStatisticsDraft
        {
            get { return Depth.Meters(Get<double>()); }
            set { Set(value.InMeters, new VesselStatisticsDraftChangedEventArgs(value)); }
        }

        /// <summary>
        /// The vessel statistics length setting.
        /// </summary>
        public int VesselStatisticsLength
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Reads a setting as a value of its type; the type's default where the setting has no row.
        /// </summary>
        private static T Get<T>([CallerMemberName] string settingName = null)
        {
            DataSet settings = DataCache.Instance.GetDataSet(typeof(GlobalSettingsData));
            lock (settings)
            {
                DataRow row = settings.Tables[GlobalSettingsData.TableName].Rows.Find(settingName);
                if (row == null || row.IsNull("SettingValue"))
                {
                    return default(T);
                }
                string value = (string)row["SettingValue"];
                return typeof(T).IsEnum ? (T)Enum.Parse(typeof(T), value) : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Stores a setting and publishes its change.
        /// </summary>
        private static void Set(object value, EventArgs changed = null, [CallerMemberName] string settingName = null)
        {
            DataCache.Instance.AccessDataCache(new UpdateGlobalSetting(settingName, Convert.ToString(value, CultureInfo.InvariantCulture)));
            if (changed != null)
            {
                EventMediatorFacade.Publish(changed);
            }
        }

        private static IconDescriptor ToIcon(string value)
        {
            string[] parts = (value ?? "|0").Split('|');
            return new IconDescriptor(parts[0], byte.Parse(parts[1], CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Writes one global setting, adding its row where there is none.
        /// </summary>
        private class UpdateGlobalSetting : BaseCacheAccessor
        {
            private readonly string _settingName;
            private readonly string _settingValue;

            public UpdateGlobalSetting(string settingName, string settingValue)
            {
                _settingName = settingName;
                _settingValue = settingValue;
                _RequiredDataSetName = typeof(GlobalSettingsData).FullName;
            }

            public override object AccessCache(DataSet dataSet)
            {
                DataTable settings = dataSet.Tables[GlobalSettingsData.TableName];
                DataRow row = settings.Rows.Find(_settingName);
                if (row == null)
                {
                    settings.Rows.Add(_settingName, _settingValue);
                }
                else
                {
                    row["SettingValue"] = _settingValue;
                }
                return null;
            }
        }
    }
}
