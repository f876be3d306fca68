/*
 * Passes each setup-tree leaf's event on to an entry of _delegates. The entry is picked by the
 * Function value that names the setting or command, used as a list position. Handler<T> turns a
 * Function into that position, checks the position is inside the list and casts the stored entry
 * to the leaf's delegate type. A short list, a null entry or an entry of another delegate type all
 * give null, and the null-conditional Invoke then does nothing. The handlers keep no state.
 * Helpers beside them find tree controls by name, close open leaf editors and build the Loran TDs
 * list.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.SetupProperties;
using Torrimex.Toolkit.LanguageTranslation;
using Function = Torrimex.Navsuite.MenuController.Function;

namespace Torrimex.Navsuite.Applications.Dialog
{
    /// <summary>
    /// The tree's leaf handlers: each hands the leaf's event on to the delegate at its position
    /// (<see cref="Function"/>) in the list the dialog was given; a position without a delegate does nothing.
    /// </summary>
    public partial class SystemSetupDialog
    {
        private delegate void DataSourcesChangedDelegate(object sender, EventArgs e);

        /// <summary>
        /// A control of the tree, found by its name; null when the tree has none.
        /// </summary>
        public Control GetControl(string name)
        {
            // Find with true searches every level of the control tree below the dialog, not just
            // its direct children; when several controls share the name, the first one in the
            // returned array is used.
            Control[] found = Controls.Find(name, true);
            // Find returns an empty array rather than null when nothing matches, so the length
            // test is the only check needed before taking the first element.
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>
        /// Closes every open leaf editor without a change.
        /// </summary>
        private void CloseEditors()
        {
            // Only the direct children of each branch in _branches are visited; a leaf placed
            // inside another container under a branch is not reached by this loop.
            foreach (NavTreeBranch branch in _branches)
            {
                foreach (Control leaf in branch.Controls)
                {
                    // The as cast skips any child that is not a NavTreeLeaf, so a branch may mix
                    // leaves with other controls without breaking this loop.
                    NavTreeLeaf editable = leaf as NavTreeLeaf;
                    if (editable != null)
                    {
                        // Called on every leaf found, not only on leaves whose editor is open at
                        // the moment.
                        editable.CloseEditor();
                    }
                }
            }
        }

        /// <summary>
        /// The list of the preferred time differences (TDs) of the Loran chain.
        /// </summary>
        private Control CreateTDsList()
        {
            // Each row is key then title, and here both are the same literal, so the stored value
            // and the shown text are identical; the titles are given as plain text while the
            // list's caption goes through LT.Get.
            string[,] tds = { { "2/3", "2/3" }, { "2/4", "2/4" }, { "3/4", "3/4" } };
            // The current setting, GlobalProperties.Instance.NavigationTDs, is passed in as the
            // list's value; a choice in this list reaches TDsValueChanged and from there the entry
            // at Function.TDs.
            return CreateListBox(LT.Get("Preferred TDs"), "Preferred TDs", tds, new NavListboxItemSelectedEventHandler(TDsValueChanged), GlobalProperties.Instance.NavigationTDs);
        }

        /// <summary>
        /// The Function value is the list index; the bound test against _delegates.Count turns a
        /// position past the end of the list into null instead of an index error, and as turns an
        /// entry of the wrong delegate type into null instead of a cast exception.
        /// </summary>
        private T Handler<T>(Function function) where T : class
        {
            // Worked case: with 10 entries, a Function whose value is 12 fails the bound test and
            // gives null; a Function of value 3 whose entry is an EventHandler gives null when
            // asked for a NavListboxItemSelectedEventHandler, and the leaf's change is then not
            // forwarded.
            return (int)function < _delegates.Count ? _delegates[(int)function] as T : null;
        }

        /// <summary>
        /// The nine data-source lists share this handler: the list's name gives the source kind.
        /// </summary>
        private void DataSourceSelectedValueChanged(object sender, NavListboxItemSelectedArgs e)
        {
            // The Function is built from the sender's Name, so each data-source list's Name must
            // equal a Function member minus its DataSource prefix; a list named Speed would read
            // Function.DataSourceSpeed. Enum.Parse here is case-sensitive and throws
            // ArgumentException when no member has that name.
            Function function = (Function)Enum.Parse(typeof(Function), "DataSource" + ((Control)sender).Name);
            // The sender goes through unchanged, so the delegate can tell from it which of the
            // source lists changed.
            Handler<NavListboxItemSelectedEventHandler>(function)?.Invoke(sender, e);
        }

        /// <summary>
        /// Exit and minimise take plain EventHandler entries; like every handler below, they do
        /// nothing when the list has no matching entry, so a dialog given an empty list shows a
        /// tree whose leaves all do nothing.
        /// </summary>
        private void ExitClick(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.Quit)?.Invoke(sender, e);
        }

        private void MinimiseClick(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.Minimise)?.Invoke(sender, e);
        }

        /// <summary>
        /// Large and small distance units have separate positions, DistanceLarge and DistanceSmall,
        /// so the two lists can be given different delegates.
        /// </summary>
        private void DistanceUnitsLargeListboxValueChanged(object sender, NavListboxItemSelectedArgs e)
        {
            Handler<NavListboxItemSelectedEventHandler>(Function.DistanceLarge)?.Invoke(sender, e);
        }

        private void DistanceUnitsSmallListboxValueChanged(object sender, NavListboxItemSelectedArgs e)
        {
            Handler<NavListboxItemSelectedEventHandler>(Function.DistanceSmall)?.Invoke(sender, e);
        }

        private void TemperatureUnitsListboxValueChanged(object sender, NavListboxItemSelectedArgs e)
        {
            Handler<NavListboxItemSelectedEventHandler>(Function.Temperature)?.Invoke(sender, e);
        }

        private void DepthUnitsListboxValueChanged(object sender, NavListboxItemSelectedArgs e)
        {
            Handler<NavListboxItemSelectedEventHandler>(Function.Depth)?.Invoke(sender, e);
        }

        private void SpeedUnitsListboxValueChanged(object sender, NavListboxItemSelectedArgs e)
        {
            Handler<NavListboxItemSelectedEventHandler>(Function.Speed)?.Invoke(sender, e);
        }

        private void LiquidVolumeUnitsListboxValueChanged(object sender, NavListboxItemSelectedArgs e)
        {
            Handler<NavListboxItemSelectedEventHandler>(Function.LiquidVolume)?.Invoke(sender, e);
        }

        private void PressureUnitsListboxValueChanged(object sender, NavListboxItemSelectedArgs e)
        {
            // The pressure list maps to Function.BarometricPressure; the handler name and the
            // Function name differ here, which matters when tracing a position back to its leaf.
            Handler<NavListboxItemSelectedEventHandler>(Function.BarometricPressure)?.Invoke(sender, e);
        }

        private void AutomaticSourceSelectionNoConfirmationClick(object sender, EventArgs e)
        {
            // The click goes straight to the entry at Function.AutomaticDataSourceSelection; this
            // method asks for no confirmation.
            Handler<EventHandler>(Function.AutomaticDataSourceSelection)?.Invoke(sender, e);
        }

        private void LocalResetDataSources(object sender, EventArgs e)
        {
            // Local and global resets are separate positions, LocalResetDataSources and
            // GlobalResetDataSources, each with its own entry.
            Handler<EventHandler>(Function.LocalResetDataSources)?.Invoke(sender, e);
        }

        private void AskGlobalResetDataSources(object sender, EventArgs e)
        {
            // This method asks nothing itself: it only passes the click to the entry at
            // Function.GlobalResetDataSources, and any question to the user is up to that entry.
            Handler<EventHandler>(Function.GlobalResetDataSources)?.Invoke(sender, e);
        }

        private void NavigationBearingModeListboxValueChanged(object sender, NavListboxItemSelectedArgs e)
        {
            Handler<NavListboxItemSelectedEventHandler>(Function.Bearing)?.Invoke(sender, e);
        }

        private void NavigationAutopilotModeListboxValueChanged(object sender, NavListboxItemSelectedArgs e)
        {
            Handler<NavListboxItemSelectedEventHandler>(Function.Autopilot)?.Invoke(sender, e);
        }

        private void NavigationPositionFormatListboxValueChanged(object sender, NavListboxItemSelectedArgs e)
        {
            Handler<NavListboxItemSelectedEventHandler>(Function.PositionFormat)?.Invoke(sender, e);
        }

        /// <summary>
        /// Text-box leaves raise NavTextboxContentChangedArgs, so their positions must hold
        /// NavTextboxContentChangedEventHandler entries; an entry of any other type there makes
        /// Handler return null and the edit is dropped.
        /// </summary>
        private void NavigationPredictorChanged(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.PredictorLength)?.Invoke(sender, e);
        }

        private void NavigationLookAheadDistanceChanged(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.LookAheadDistance)?.Invoke(sender, e);
        }

        private void NavigationCenterCircleToUpdateChanged(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.CircleDistance)?.Invoke(sender, e);
        }

        private void NavigationAngleDelayChanged(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.AngleDelay)?.Invoke(sender, e);
        }

        private void NavigationWaypointArrivalDistanceChanged(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.WaypointArrivalDistance)?.Invoke(sender, e);
        }

        private void NavigationEndOfRouteListboxValueChanged(object sender, NavListboxItemSelectedArgs e)
        {
            Handler<NavListboxItemSelectedEventHandler>(Function.EndOfRoute)?.Invoke(sender, e);
        }

        /// <summary>
        /// Check-box leaves need NavCheckBoxStateChangedEventHandler entries at their positions,
        /// here Function.PhantomLoran.
        /// </summary>
        private void NavigationPhantomLoranStateChanged(object sender, NavCheckBoxStateChangedArgs e)
        {
            Handler<NavCheckBoxStateChangedEventHandler>(Function.PhantomLoran)?.Invoke(sender, e);
        }

        private void NavigationGRIChanged(object sender, EventArgs e)
        {
            // The GRI leaf raises plain EventArgs, so its position, GRIScreen, must hold an
            // EventHandler rather than a list or text-box handler.
            Handler<EventHandler>(Function.GRIScreen)?.Invoke(sender, e);
        }

        private void TDsValueChanged(object sender, NavListboxItemSelectedArgs e)
        {
            // Reached from the list that CreateTDsList builds.
            Handler<NavListboxItemSelectedEventHandler>(Function.TDs)?.Invoke(sender, e);
        }

        private void ChartingChartManager_Click(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.CMapLicenses)?.Invoke(sender, e);
        }

        private void ViewChartDiagnostics_Click(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.ChartDiagnostics)?.Invoke(sender, e);
        }

        /// <summary>
        /// Symbol pickers need ImageSelectedDelegate entries; the event-mark and waypoint symbols
        /// use separate positions, DefaultEventSymbol and DefaultWaypointSymbol.
        /// </summary>
        private void DefaultEventMarkImageChanged(object sender, ImageSelectedEventArgs e)
        {
            Handler<ImageSelectedDelegate>(Function.DefaultEventSymbol)?.Invoke(sender, e);
        }

        private void DefaultWaypointImageChanged(object sender, ImageSelectedEventArgs e)
        {
            Handler<ImageSelectedDelegate>(Function.DefaultWaypointSymbol)?.Invoke(sender, e);
        }

        private void ChartingHighlightDangerStateChanged(object sender, NavCheckBoxStateChangedArgs e)
        {
            Handler<NavCheckBoxStateChangedEventHandler>(Function.GuardZoneHighlightDangers)?.Invoke(sender, e);
        }

        /// <summary>
        /// The guard-zone angle is a list choice, while the guard-zone prediction time below is a
        /// text edit, so their positions hold different delegate types.
        /// </summary>
        private void ChartingGuardZoneAngleListboxValueChanged(object sender, NavListboxItemSelectedArgs e)
        {
            Handler<NavListboxItemSelectedEventHandler>(Function.GuardZoneAngularWidth)?.Invoke(sender, e);
        }

        private void ChartingPredictionTimeChanged(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.GuardZonePredictionTime)?.Invoke(sender, e);
        }

        private void ChartingDeepContourChanged(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.ChartDeepContour)?.Invoke(sender, e);
        }

        private void TracksRecordVesselTracksStateChanged(object sender, NavCheckBoxStateChangedArgs e)
        {
            Handler<NavCheckBoxStateChangedEventHandler>(Function.RecordVesselTracks)?.Invoke(sender, e);
        }

        private void TracksCrossTrackDistanceChanged(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.CrossTrackChange)?.Invoke(sender, e);
        }

        private void TracksDistanceTrackPointChanged(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.DistanceToCreateTrackPoint)?.Invoke(sender, e);
        }

        private void TracksMaxTrackPointsChanged(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.MaximumTrackPoints)?.Invoke(sender, e);
        }

        private void RadarAntennaHeightChanged(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.AntennaHeight)?.Invoke(sender, e);
        }

        /// <summary>
        /// The parking angle edit is forwarded under Function.RadarOpenArrayParking.
        /// </summary>
        private void RadarParkingAngleChanged(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.RadarOpenArrayParking)?.Invoke(sender, e);
        }

        private void RadarPowerOnActionListboxValueChanged(object sender, NavListboxItemSelectedArgs e)
        {
            Handler<NavListboxItemSelectedEventHandler>(Function.PowerOnAction)?.Invoke(sender, e);
        }

        private void DisplayRadarInformation_Click(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.RadarInformation)?.Invoke(sender, e);
        }

        /// <summary>
        /// The transducer depth edit is forwarded under Function.KeelOffset.
        /// </summary>
        private void SounderTransducerDepthChanged(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.KeelOffset)?.Invoke(sender, e);
        }

        private void SounderTemperatureOffsetChanged(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.WaterTemperatureOffset)?.Invoke(sender, e);
        }

        /// <summary>
        /// Temperature averaging is forwarded under Function.WaterTemperatureFilter.
        /// </summary>
        private void SounderTemperatureAveragingChanged(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.WaterTemperatureFilter)?.Invoke(sender, e);
        }

        private void SounderSpeedOffsetChanged(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.SounderSpeedOffset)?.Invoke(sender, e);
        }

        private void SounderSpeedFilterChanged(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.SounderSpeedFilter)?.Invoke(sender, e);
        }

        /// <summary>
        /// Enabling AIS and enabling AIS simulation are separate check boxes with separate
        /// positions, AISEnabled and AISSimulateEnabled.
        /// </summary>
        private void EnableAISStateChanged(object sender, NavCheckBoxStateChangedArgs e)
        {
            Handler<NavCheckBoxStateChangedEventHandler>(Function.AISEnabled)?.Invoke(sender, e);
        }

        private void DangerousVesselAlarmStateChanged(object sender, NavCheckBoxStateChangedArgs e)
        {
            Handler<NavCheckBoxStateChangedEventHandler>(Function.AISDangerousVesselAlarm)?.Invoke(sender, e);
        }

        private void LostVesselAlarmStateChanged(object sender, NavCheckBoxStateChangedArgs e)
        {
            Handler<NavCheckBoxStateChangedEventHandler>(Function.AISLostVesselAlarm)?.Invoke(sender, e);
        }

        private void ProximityAlarmStateChanged(object sender, NavCheckBoxStateChangedArgs e)
        {
            Handler<NavCheckBoxStateChangedEventHandler>(Function.AISProximityAlarm)?.Invoke(sender, e);
        }

        private void ShowDangerousOnlyStateChanged(object sender, NavCheckBoxStateChangedArgs e)
        {
            Handler<NavCheckBoxStateChangedEventHandler>(Function.AISShowDangerousOnly)?.Invoke(sender, e);
        }

        private void EnableAISSimulationStateChanged(object sender, NavCheckBoxStateChangedArgs e)
        {
            Handler<NavCheckBoxStateChangedEventHandler>(Function.AISSimulateEnabled)?.Invoke(sender, e);
        }

        /// <summary>
        /// The own-vessel MMSI edit goes to Function.AISOwnVesselMMSI; as with the other NoConfirm
        /// handler, nothing is confirmed in this method.
        /// </summary>
        private void OwnAISMmsiNumberSelectedNoConfirm(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.AISOwnVesselMMSI)?.Invoke(sender, e);
        }

        private void ProximityRadiusSelected(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.AISProximityRadius)?.Invoke(sender, e);
        }

        private void TCPALimitSelected(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.AISTCPALimit)?.Invoke(sender, e);
        }

        private void CPALimitSelected(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.AISCPALimit)?.Invoke(sender, e);
        }

        private void AISList_Click(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.AISList)?.Invoke(sender, e);
        }

        private void AISSafetyMsgs_Click(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.AISMessageList)?.Invoke(sender, e);
        }

        private void ShowOnlyTheseAISVesselTypes_Click(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.AISFilterByType)?.Invoke(sender, e);
        }

        private void FilterByDistanceSelected(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.AISFilterByDistance)?.Invoke(sender, e);
        }

        private void FilterBySpeedSelected(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.AISFilterBySpeed)?.Invoke(sender, e);
        }

        private void ProjectedCourseSelected(object sender, NavCheckBoxStateChangedArgs e)
        {
            Handler<NavCheckBoxStateChangedEventHandler>(Function.AISProjectedCourse)?.Invoke(sender, e);
        }

        private void ProjectedTimeSelected(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.AISProjectedTime)?.Invoke(sender, e);
        }

        /// <summary>
        /// Range rings and icon persistence are list choices and need
        /// NavListboxItemSelectedEventHandler entries.
        /// </summary>
        private void RangeRingsSelected(object sender, NavListboxItemSelectedArgs e)
        {
            Handler<NavListboxItemSelectedEventHandler>(Function.AISRangeRings)?.Invoke(sender, e);
        }

        private void IconScreenPersistenceSelected(object sender, NavListboxItemSelectedArgs e)
        {
            Handler<NavListboxItemSelectedEventHandler>(Function.AISIconPersistence)?.Invoke(sender, e);
        }

        private void AISResetToDefaults(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.AISRestoreToFactoryDefaults)?.Invoke(sender, e);
        }

        /// <summary>
        /// Volume levelling, music library and video library are buttons, each with its own
        /// EventHandler position.
        /// </summary>
        private void AudioVolumeButtonClick(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.ApplicationVolumeLeveling)?.Invoke(sender, e);
        }

        private void MusicLibraryButtonClick(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.MusicLibrary)?.Invoke(sender, e);
        }

        private void VideoLibraryButtonClick(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.VideoLibrary)?.Invoke(sender, e);
        }

        private void KeypadControllerStatus_Click(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.KeypadControllerStatus)?.Invoke(sender, e);
        }

        private void InstallationSoftwareVersionClick(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.SoftwareVersion)?.Invoke(sender, e);
        }

        /// <summary>
        /// The firmware-versions button is forwarded under Function.NetworkModuleUpgrade.
        /// </summary>
        private void NetworkModuleFirmwareVersionsClick(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.NetworkModuleUpgrade)?.Invoke(sender, e);
        }

        private void ViewNetworkConnectionDiagnostics_Click(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.NetworkDiagnostics)?.Invoke(sender, e);
        }

        private void InstallationConfigureNMEAButtonClick(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.NMEAOutput)?.Invoke(sender, e);
        }

        /// <summary>
        /// The baud rate is a list choice, while the NMEA output button above it takes a plain
        /// EventHandler.
        /// </summary>
        private void NMEABaudRateValueChanged(object sender, NavListboxItemSelectedArgs e)
        {
            Handler<NavListboxItemSelectedEventHandler>(Function.NMEABaudRate)?.Invoke(sender, e);
        }

        private void ChangeMasterButtonClick(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.ChangeMaster)?.Invoke(sender, e);
        }

        private void ChangeMediaButtonClick(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.ChangeMediaStorageLocation)?.Invoke(sender, e);
        }

        private void InstallationDisplayControlBar(object sender, NavCheckBoxStateChangedArgs e)
        {
            Handler<NavCheckBoxStateChangedEventHandler>(Function.InstallationDisplayControlBar)?.Invoke(sender, e);
        }

        private void UpgradeDisplaySoftware(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.UpgradeSoftware)?.Invoke(sender, e);
        }

        /// <summary>
        /// The heading priority list is forwarded under Function.HeadingPriority; the instance ID
        /// below is a text edit.
        /// </summary>
        private void HeadingPriorityListboxValueChanged(object sender, NavListboxItemSelectedArgs e)
        {
            Handler<NavListboxItemSelectedEventHandler>(Function.HeadingPriority)?.Invoke(sender, e);
        }

        private void SimNetDeviceInstanceIDChanged(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.SimNetDeviceInstanceID)?.Invoke(sender, e);
        }

        private void VesselCruisingSpeedChanged(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.CruisingSpeed)?.Invoke(sender, e);
        }

        private void VesselDraftChanged(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.VesselDraft)?.Invoke(sender, e);
        }

        /// <summary>
        /// The safe-depth edit is forwarded under Function.ChartSafetyContour.
        /// </summary>
        private void VesselSafeDepthChanged(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.ChartSafetyContour)?.Invoke(sender, e);
        }

        private void DeviceNameChanged(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.SystemDeviceName)?.Invoke(sender, e);
        }

        /// <summary>
        /// This list is forwarded under Function.ScreenResolution.
        /// </summary>
        private void UseSmallValueChanged(object sender, NavListboxItemSelectedArgs e)
        {
            Handler<NavListboxItemSelectedEventHandler>(Function.ScreenResolution)?.Invoke(sender, e);
        }

        private void LanguageValueChanged(object sender, NavListboxItemSelectedArgs e)
        {
            Handler<NavListboxItemSelectedEventHandler>(Function.Language)?.Invoke(sender, e);
        }

        private void DecSepValueChanged(object sender, NavListboxItemSelectedArgs e)
        {
            Handler<NavListboxItemSelectedEventHandler>(Function.DecimalSeparator)?.Invoke(sender, e);
        }

        /// <summary>
        /// The time zone leaf is a button, not a list, so Function.TimeZone holds a plain
        /// EventHandler.
        /// </summary>
        private void SystemTimeZoneClick(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.TimeZone)?.Invoke(sender, e);
        }

        private void TimeFormatValueChanged(object sender, NavListboxItemSelectedArgs e)
        {
            Handler<NavListboxItemSelectedEventHandler>(Function.TimeFormat)?.Invoke(sender, e);
        }

        private void DateFormatValueChanged(object sender, NavListboxItemSelectedArgs e)
        {
            Handler<NavListboxItemSelectedEventHandler>(Function.SystemDateFormat)?.Invoke(sender, e);
        }

        private void KeyboardBeepsValueChanged(object sender, NavCheckBoxStateChangedArgs e)
        {
            Handler<NavCheckBoxStateChangedEventHandler>(Function.KeypadBeeps)?.Invoke(sender, e);
        }

        private void KeypadBacklightLevelChanged(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.KeypadBacklightLevel)?.Invoke(sender, e);
        }

        /// <summary>
        /// This leaf takes plain EventArgs, so Function.CalibrateTouchScreen must hold an
        /// EventHandler even though the handler name says ValueChanged.
        /// </summary>
        private void CalibrateScreenValueChanged(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.CalibrateTouchScreen)?.Invoke(sender, e);
        }

        /// <summary>
        /// Each display has its own backlight position, DisplayOneBacklightLevel and
        /// DisplayTwoBacklightLevel, separate from KeypadBacklightLevel above.
        /// </summary>
        private void DisplayOneBacklightLevelChanged(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.DisplayOneBacklightLevel)?.Invoke(sender, e);
        }

        private void DisplayTwoBacklightLevelChanged(object sender, NavTextboxContentChangedArgs e)
        {
            Handler<NavTextboxContentChangedEventHandler>(Function.DisplayTwoBacklightLevel)?.Invoke(sender, e);
        }

        private void RestartSoftware_Click(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.RestartSoftware)?.Invoke(sender, e);
        }

        private void SynchronizeTimeCommandClick(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.SynchroniseSystemTime)?.Invoke(sender, e);
        }

        private void DataChannelDiagnosticsClick(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.ChannelDiagnostics)?.Invoke(sender, e);
        }

        /// <summary>
        /// The import click is forwarded under Function.ImportData6000i.
        /// </summary>
        private void ImportFromOtherCyvofenClick(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.ImportData6000i)?.Invoke(sender, e);
        }

        /// <summary>
        /// The restore commands come in three pairs, navigation data, local settings and global
        /// settings, each with a restore and a factory-defaults restore at its own position.
        /// </summary>
        private void OnSystemRestoreNavigationDataCmd(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.RestoreNavigationData)?.Invoke(sender, e);
        }

        private void OnSystemRestoreSettingsCmd(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.RestoreLocalSettings)?.Invoke(sender, e);
        }

        private void OnSystemRestoreGlobalSettingsCmd(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.RestoreGlobalSettings)?.Invoke(sender, e);
        }

        private void OnSystemRestoreNavigationDataFactoryDefaultsCmd(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.RestoreNavigationDataFactoryDefaults)?.Invoke(sender, e);
        }

        private void OnSystemRestoreLocalSettingsFactoryDefaultsCmd(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.RestoreLocalDataFactoryDefaults)?.Invoke(sender, e);
        }

        private void OnSystemRestoreGlobalSettingsFactoryDefaultsCmd(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.RestoreGlobalDataFactoryDefaults)?.Invoke(sender, e);
        }

        private void ChartingCMapDVDImage_Click(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.CMapDVDImage)?.Invoke(sender, e);
        }

        /// <summary>
        /// A new leaf follows the same pattern as this last one: a Function value, an entry of the
        /// leaf's event type at that position, and a one-line forwarder here.
        /// </summary>
        private void RadarDeleteLogFile_Click(object sender, EventArgs e)
        {
            Handler<EventHandler>(Function.RadarDeleteLogFile)?.Invoke(sender, e);
        }
    }
}
