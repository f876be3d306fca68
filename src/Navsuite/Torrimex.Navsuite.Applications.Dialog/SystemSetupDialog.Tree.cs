/*
 * Builds the settings tree of the setup dialog. SetUpTree creates one NavTreeBranch per settings
 * group and fills it with leaf controls made by the dialog's Create* helpers, then appends it to
 * _branches, whose order becomes the order of groups in the tree. Each leaf takes its starting
 * value from GlobalProperties, LocalSetupProperties, the AIS handler, the keypad manager or the
 * hardware proxy, converted into the unit that the matching cInfo* object currently displays, and
 * is wired to a change handler of the dialog. The product code, feature flags, an attached keypad,
 * a connected mouse and master-node status decide which branches and rows appear. At the end the
 * collected branches are handed to _tree and its configuration changes are subscribed, and since
 * _branches is only appended to, the method expects to run once per dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Management;
using System.Windows.Forms;
using Torrimex.Toolkit.LanguageTranslation;

using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.Common.UnitConversion;
using Torrimex.Navsuite.SharedUI;
using Torrimex.Navsuite.EventMediatorPublishableEvents;
using Torrimex.Navsuite.SetupProperties;
using Torrimex.Navsuite.EventMediator;
using Torrimex.Navsuite.HardwareServiceInterface;
using Torrimex.Cip.RemotingInterfaces;
using Torrimex.Navsuite.DeviceManagement;
using Torrimex.Navsuite.ServerStatusTracking;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.Applications.Dialog.SetUp;
using Torrimex.Navsuite.SharedLocalModules;
using Torrimex.Navsuite.SharedLocalModules.AIS;

namespace Torrimex.Navsuite.Applications.Dialog
{
    public partial class SystemSetupDialog : NavDialog
    {
        /// <summary>
        /// Runs straight through with no early return, building each branch in turn. Any branch it
        /// adds lands after the ones added before it, so moving a block moves that group in the
        /// tree. Optional rows are written at a running index, so a skipped row leaves the later
        /// rows packed toward the start of their array.
        /// </summary>
        private void SetUpTree()
        {
            // Read once, up front. When this is null the hardware calls further down are skipped,
            // and the System branch falls back to its default beep and backlight values.
            CipProxy cipProxy = HardwareServiceHelper.CipController;

            // A growable list used where the row count is not fixed. The AIS branch clears it and
            // reuses it, so each use must copy it out with ToArray before it is cleared, as the
            // Development branch does when it builds its leaves.
            List<Control> controlList = new List<Control>();
            NavTreeBranch branchDevelop = new NavTreeBranch();
            branchDevelop.Title = "(Development)";
            controlList.Clear();
            controlList.Add(CreateTreeButton("Exit Navsuite", "Exit", "Exit", new EventHandler(ExitClick)));
            controlList.Add(CreateTreeButton("Minimise Navsuite", "Minimise", "Minimise", new EventHandler(MinimiseClick)));
            branchDevelop.SetLeaves(controlList.ToArray());


            NavTreeBranch branchUnits = new NavTreeBranch();
            branchUnits.Title = LT.Get("Units");
            // Seven fixed slots, one per unit kind. Each list box starts on the unit string that
            // the matching cInfo object currently displays, and its handler is specific to that
            // unit kind.
            Control[] unitControls = new Control[7];


            unitControls[0] = CreateListBox(LT.Get("Distance Units"), "UnitsDistanceLarge", typeof(DistanceUnitsLarge), cInfoLargeDistance.CurrentDisplayUnit, new NavListboxItemSelectedEventHandler(DistanceUnitsLargeListboxValueChanged));

            unitControls[1] = CreateListBox(LT.Get("Distance Units Small"), "UnitsDistanceSmall", typeof(DistanceUnitsSmall), cInfoSmallDistance.CurrentDisplayUnit, new NavListboxItemSelectedEventHandler(DistanceUnitsSmallListboxValueChanged));

            string listItem;

            // The temperature list is keyed by item names, not by the short codes that
            // cInfoTemperature stores, so the code is translated first: DegF gives Fahrenheit and
            // DegC gives Celsius. An unknown code also shows Fahrenheit, so the list always has a
            // valid starting item.
            switch (cInfoTemperature.CurrentDisplayUnit)
            {
                case "DegF":
                    listItem = "Fahrenheit";
                    break;
                case "DegC":
                    listItem = "Celsius";
                    break;
                default:
                    listItem = "Fahrenheit";
                    break;
            }

            unitControls[2] = CreateListBox(LT.Get("Temperature Units"), "UnitsTemperature", typeof(TemperatureUnits), listItem, new NavListboxItemSelectedEventHandler(TemperatureUnitsListboxValueChanged));
            unitControls[3] = CreateListBox(LT.Get("Depth Units"), "UnitsDepth", typeof(DepthUnits), cInfoDepth.CurrentDisplayUnit, new NavListboxItemSelectedEventHandler(DepthUnitsListboxValueChanged));
            unitControls[4] = CreateListBox(LT.Get("Speed Units"), "UnitsSpeed", typeof(SpeedUnits), cInfoSpeed.CurrentDisplayUnit, new NavListboxItemSelectedEventHandler(SpeedUnitsListboxValueChanged));
            unitControls[5] = CreateListBox(LT.Get("Liquid Volume Units"), "UnitsLiquidVolume", typeof(LiquidVolumeUnits), cInfoLiquidVolume.CurrentDisplayUnit, new NavListboxItemSelectedEventHandler(LiquidVolumeUnitsListboxValueChanged));
            unitControls[6] = CreateListBox(LT.Get("Pressure Units"), "UnitsPressure", typeof(PressureUnits), cInfoPressure.CurrentDisplayUnit, new NavListboxItemSelectedEventHandler(PressureUnitsListboxValueChanged));

            branchUnits.SetLeaves(unitControls);

            // ArrayList order is display order, so Units is always the first group in the tree.
            _branches.Add(branchUnits);


            // The Data Sources group exists only for the CyvofenPC product or when AIS is enabled.
            // Otherwise no source list boxes are built, and the _indexListBox* fields and
            // _dataSourceListBoxes are not set by this method.
            if ((AppSettingsHelper.Product == ProductCode.CyvofenPC) || AppSettingsHelper.AIS)
            {
                SimnetKeypadManager simnetKeypadManager = SimnetKeypadManager.Instance;

                NavTreeBranch branchDataSources = new NavTreeBranch();
                branchDataSources.Title = LT.Get("Data Sources");
                // Sized by NUM_VISIBLE_ROWS. The counter i fills the slots in order: the three
                // buttons take slots 0 to 2 and the nine source lists take slots 3 to 11.
                Control[] dataSourcesControls = new Control[NUM_VISIBLE_ROWS];
                int i = 0;

                // The empty string passed as button text holds for all three reset and selection
                // buttons. The row title alone describes them.
                dataSourcesControls[i++] = CreateTreeButton(LT.Get("Automatic Data Source Selection"), "AutoDataSourceSelection", "", new EventHandler(AutomaticSourceSelectionNoConfirmationClick));
                dataSourcesControls[i++] = CreateTreeButton(LT.Get("Local Reset Data Sources"), "LocalResetDataSources", "", new EventHandler(LocalResetDataSources));
                dataSourcesControls[i++] = CreateTreeButton(LT.Get("Global Reset Data Sources"), "GlobalResetDataSources", "", new EventHandler(AskGlobalResetDataSources));

                // Each _indexListBox* field records the slot its list occupies in
                // _dataSourceListBoxes. In the order used here, Compass is 3, Water Speed 4,
                // Position 5, Wind Apparent 6, Wind Calculated 7, Depth 8, Temperature 9,
                // Environment 10 and Distance Log 11. All nine lists share
                // DataSourceSelectedValueChanged, so inserting or reordering rows above them
                // shifts every one of these numbers.
                _indexListBoxCompass = i;
                // Each source list gets three things from the keypad manager singleton: the
                // available sources for its data kind, the currently selected source, and that
                // source's tag. These are passed after the shared handler.
                dataSourcesControls[i++] = CreateListBox(LT.Get("Compass"), "Compass", simnetKeypadManager.GetDataSourcesCompass(), new NavListboxItemSelectedEventHandler(DataSourceSelectedValueChanged), simnetKeypadManager.GetSelectedSourceCompass(), simnetKeypadManager.GetSelectedSourceTagCompass());

                _indexListBoxWaterSpeed = i;
                dataSourcesControls[i++] = CreateListBox(LT.Get("Water Speed"), "WaterSpeed", simnetKeypadManager.GetDataSourcesWaterSpeed(), new NavListboxItemSelectedEventHandler(DataSourceSelectedValueChanged), simnetKeypadManager.GetSelectedSourceWaterSpeed(), simnetKeypadManager.GetSelectedSourceTagWaterSpeed());

                _indexListBoxPosition = i;
                dataSourcesControls[i++] = CreateListBox(LT.Get("Position"), "Position", simnetKeypadManager.GetDataSourcesPosition(), new NavListboxItemSelectedEventHandler(DataSourceSelectedValueChanged), simnetKeypadManager.GetSelectedSourcePosition(), simnetKeypadManager.GetSelectedSourceTagPosition());

                _indexListBoxWindApparent = i;
                dataSourcesControls[i++] = CreateListBox(LT.Get("Wind Apparent"), "WindApparent", simnetKeypadManager.GetDataSourcesWindApparent(), new NavListboxItemSelectedEventHandler(DataSourceSelectedValueChanged), simnetKeypadManager.GetSelectedSourceWindApparent(), simnetKeypadManager.GetSelectedSourceTagWindApparent());

                _indexListBoxWindCalculated = i;
                dataSourcesControls[i++] = CreateListBox(LT.Get("Wind Calculated"), "WindCalculated", simnetKeypadManager.GetDataSourcesWindCalculated(), new NavListboxItemSelectedEventHandler(DataSourceSelectedValueChanged), simnetKeypadManager.GetSelectedSourceWindCalculated(), simnetKeypadManager.GetSelectedSourceTagWindCalculated());

                _indexListBoxDepth = i;
                dataSourcesControls[i++] = CreateListBox(LT.Get("Depth"), "Depth", simnetKeypadManager.GetDataSourcesDepth(), new NavListboxItemSelectedEventHandler(DataSourceSelectedValueChanged), simnetKeypadManager.GetSelectedSourceDepth(), simnetKeypadManager.GetSelectedSourceTagDepth());

                _indexListBoxTemperature = i;
                dataSourcesControls[i++] = CreateListBox(LT.Get("Temperature"), "Temperature", simnetKeypadManager.GetDataSourcesTemperature(), new NavListboxItemSelectedEventHandler(DataSourceSelectedValueChanged), simnetKeypadManager.GetSelectedSourceTemperature(), simnetKeypadManager.GetSelectedSourceTagTemperature());

                _indexListBoxEnvironment = i;
                dataSourcesControls[i++] = CreateListBox(LT.Get("Environment"), "Environment", simnetKeypadManager.GetDataSourcesEnvironment(), new NavListboxItemSelectedEventHandler(DataSourceSelectedValueChanged), simnetKeypadManager.GetSelectedSourceEnvironment(), simnetKeypadManager.GetSelectedSourceTagEnvironment());

                _indexListBoxDistanceLog = i;
                dataSourcesControls[i++] = CreateListBox(LT.Get("Distance Log"), "DistanceLog", simnetKeypadManager.GetDataSourcesDistanceLog(), new NavListboxItemSelectedEventHandler(DataSourceSelectedValueChanged), simnetKeypadManager.GetSelectedSourceDistanceLog(), simnetKeypadManager.GetSelectedSourceTagDistanceLog());

                // The same array backs both the tree branch and _dataSourceListBoxes, so the
                // dialog can reach the very controls on screen through the indices stored above.
                _dataSourceListBoxes = dataSourcesControls;
                branchDataSources.SetLeaves(dataSourcesControls);
                _branches.Add(branchDataSources);
            }

            NavTreeBranch branchNavigation = new NavTreeBranch();
            branchNavigation.Title = LT.Get("Navigation");
            // A single counter, reset to zero before each later branch that uses it. This means
            // optional rows inside a branch never leave gaps before the rows that follow.
            int ctrlIndex = 0;
            // Fourteen slots. ctrlIndex advances only for rows that are actually created, so when
            // the "+AP" feature adds the autopilot row, every later navigation row moves down by
            // one.
            Control[] navigationControls = new Control[14];
            // List keys are the integer values of DistanceBearingMode written as strings. The
            // current selection is PositionBearingMode converted the same way, so the key for the
            // stored mode is found only while both use the same enum numbering.
            string[,] _navigationBearingModeArray = { { ((int)DistanceBearingMode.True).ToString(), LT.Get("True") }, { ((int)DistanceBearingMode.Magnetic).ToString(), LT.Get("Magnetic") } };
            navigationControls[ctrlIndex++] = CreateListBox(LT.Get("Bearing Mode"), "BearingMode", _navigationBearingModeArray, new NavListboxItemSelectedEventHandler(NavigationBearingModeListboxValueChanged), ((int)GlobalProperties.Instance.PositionBearingMode).ToString());

            // The autopilot mode row appears only when the "+AP" feature is on. Its list adds Auto
            // and HeadTo to the True and Magnetic choices, keyed by their enum integers as with
            // bearing mode.
            if (AppSettingsHelper.Feature("+AP"))
            {
                string[,] _navigationAutopilotModeArray = { { ((int)DistanceBearingMode.True).ToString(), LT.Get("True") }, { ((int)DistanceBearingMode.Magnetic).ToString(), LT.Get("Magnetic") }, { ((int)DistanceBearingMode.Auto).ToString(), LT.Get("Auto") }, { ((int)DistanceBearingMode.HeadTo).ToString(), LT.Get("Bearing Mode") } };

                navigationControls[ctrlIndex++] = CreateListBox(LT.GetOptional("@Autopilot Mode"), "AutopilotMode", _navigationAutopilotModeArray, new NavListboxItemSelectedEventHandler(NavigationAutopilotModeListboxValueChanged), ((int)GlobalProperties.Instance.PositionAutopilotMode).ToString());
            }

            string[,] _navigationPositionFormatArray = { { "0", LT.Get("Degrees/Minutes") }, { "1", LT.Get("Decimal Degrees") } };
            string positionUnit = "0";
            // Only the unit code "Dec" selects decimal degrees (key "1"). Every other code,
            // including an unknown one, selects degrees and minutes (key "0").
            if (cInfoPosition.CurrentDisplayUnit == "Dec") { positionUnit = "1"; }
            navigationControls[ctrlIndex++] = CreateListBox(LT.Get("Position Format"), "NavigationPositionFormat", _navigationPositionFormatArray, new NavListboxItemSelectedEventHandler(NavigationPositionFormatListboxValueChanged), positionUnit);


            // Throughout this method the last numeric argument follows the decimals in the
            // starting text: 0 for integer text, 1 for "0.0" values and 2 for "0.00" values. Here
            // the 60 and 1 mirror the 1-60 range shown in the label.
            navigationControls[ctrlIndex++] = CreateNumericBox(LT.Get("Predictor Length (1-60 Minutes)"), "NavigationPredictorLength", GlobalProperties.Instance.NavigationPredictorLength.ToString(), 60, 1,0, new NavTextboxContentChangedEventHandler(NavigationPredictorChanged));
            // Both percentage boxes pass 100 and 0, matching a 0 to 100 percent span. Their
            // starting values are the stored integers as text.
            navigationControls[ctrlIndex++] = CreateNumericBox(LT.Get("Look Ahead Distance (%)"), "NavigationLookAheadDistance", GlobalProperties.Instance.NavigationLookAheadDistance.ToString(), 100, 0,0, new NavTextboxContentChangedEventHandler(NavigationLookAheadDistanceChanged));
            navigationControls[ctrlIndex++] = CreateNumericBox(LT.Get("Center Circle to Update Chart (%)"), "NavigationCentreCircle", GlobalProperties.Instance.NavigationCenterCircleToUpdate.ToString(), 100, 0,0, new NavTextboxContentChangedEventHandler(NavigationCenterCircleToUpdateChanged));

            // The stored delay is an Angle, shown in the bearing unit in use. "Deg" and any
            // unknown code give degrees, and "Rad" gives radians. Both are formatted with no
            // decimal places, matching the 0 passed for decimals below.
            Angle _navAngleValue = GlobalProperties.Instance.NavigationAngleDelay;
            string NavAngleValue;
            switch (cInfoBearing.CurrentDisplayUnit)
            {
                case "Deg":
                    NavAngleValue = _navAngleValue.InDeg.ToString("0");
                    break;

                case "Rad":
                    NavAngleValue = _navAngleValue.InRad.ToString("0");
                    break;
                default:
                    NavAngleValue = _navAngleValue.InDeg.ToString("0");
                    break;
            }

            // The label gets the translated bearing unit code in brackets. For example, with "Deg"
            // active it reads as the translated title followed by " (" plus LT.Get("Deg") plus
            // ")", and the box passes 180 as its upper number.
            navigationControls[ctrlIndex++] = CreateNumericBox(LT.Get("Angle Delay to Update Chart") + " (" + LT.Get(cInfoBearing.CurrentDisplayUnit) + ")", "NavigationAngleDelay", NavAngleValue, 180, 0,0, new NavTextboxContentChangedEventHandler(NavigationAngleDelayChanged));

            Distance _navWaypointDistanceValue = GlobalProperties.Instance.NavigationWaypointArrivalDistance;
            decimal _distanceMaxValue;
            decimal _distanceInc = 0.01M;
            double _arrivalDistanceValue;
            string _navigationArrivalDistanceFormat;
            // Picks the unit, upper limit and step for the arrival distance. Kilometers gives a
            // step of 0.02 and a limit of 2. Miles and every other unit, with nautical miles as
            // the fallback, give 0.01 and 1. The label range is built from the same numbers and
            // joined with LT.DecimalSeparator, for example "(0.01-1 <unit>)" or "(0,01-1 <unit>)".
            switch (cInfoLargeDistance.CurrentDisplayUnit)
            {
                case "Kilometers":
                    _distanceInc = 0.02M;
                    _distanceMaxValue = 2;
                    _arrivalDistanceValue = _navWaypointDistanceValue.InKM;
                    _navigationArrivalDistanceFormat = "(0" + LT.DecimalSeparator + "02-2 " + LT.Get(cInfoLargeDistance.CurrentDisplayUnit) + ")";                              
                    break;

                case "Miles":
                    _distanceInc = 0.01M;
                    _distanceMaxValue = 1;
                    _arrivalDistanceValue = _navWaypointDistanceValue.InSM;
                    _navigationArrivalDistanceFormat = "(0" + LT.DecimalSeparator + "01-1 " + LT.Get(cInfoLargeDistance.CurrentDisplayUnit) + ")";
                    break;

                default:
                    _distanceInc = 0.01M;
                    _distanceMaxValue = 1;
                    _arrivalDistanceValue = _navWaypointDistanceValue.InNM;
                    _navigationArrivalDistanceFormat = "(0" + LT.DecimalSeparator + "01-1 " + LT.Get(cInfoLargeDistance.CurrentDisplayUnit) + ")";
                    break;
            }

            // Two decimals through LT.NumberFmt, matching the 2 passed for decimals. For example,
            // a stored value of 0.1 in the display unit becomes "0.10" under a point separator.
            string _navigationArrivalDistanceValue = _arrivalDistanceValue.ToString("0.00", LT.NumberFmt);
            // _distanceInc sits where the other numeric boxes pass their lower bound, and it
            // equals the low end of the range text, for example 0.02 in kilometres.
            navigationControls[ctrlIndex++] = CreateNumericBox(LT.Get("Waypoint Arrival Distance") + " " + _navigationArrivalDistanceFormat, "NavigationWaypointArrival", _navigationArrivalDistanceValue, _distanceMaxValue, _distanceInc, 2,new NavTextboxContentChangedEventHandler(NavigationWaypointArrivalDistanceChanged));

            // End-of-route keys are NavigationEndOfRouteAction integers as strings. The current
            // value is converted the same way, so the list can find its starting item.
            string[,] _navigationEndOfRouteArray = { { ((int)NavigationEndOfRouteAction.Stop).ToString(), LT.Get("Stop Navigating") }, { ((int)NavigationEndOfRouteAction.Continue).ToString(), LT.Get("Keep Navigating") } };
            navigationControls[ctrlIndex++] = CreateListBox(LT.Get("At End of Route"), "NavigationEndOfRoute", _navigationEndOfRouteArray, new NavListboxItemSelectedEventHandler(NavigationEndOfRouteListboxValueChanged), ((int)GlobalProperties.Instance.NavigationAtEndOfRoute).ToString());

            navigationControls[ctrlIndex++] = CreateCheckBox(LT.Get("Phantom Loran"), "NavigationPhantomLoran", GlobalProperties.Instance.NavigationPhantomLoran, new NavCheckBoxStateChangedEventHandler(NavigationPhantomLoranStateChanged));

            // Starts from the index-0 text, so a stored NavigationGRIIndex outside 0 to 17 keeps
            // that label instead of leaving the string unset. Each index in range picks a fixed
            // number and a translated region name.
            string _navigationGriSetting = "4990 " + LT.Get("Central Pacific");
            switch(GlobalProperties.Instance.NavigationGRIIndex) 
            { 
            case 0:
                _navigationGriSetting = "4990 " + LT.Get("Central Pacific");
                break;
            case 1:
                _navigationGriSetting = "5930 " + LT.Get("Canadian East");
                break;
            case 2:
                _navigationGriSetting = "5990 " + LT.Get("Canadian West");
                break;
            case 3:
                _navigationGriSetting = "7170 " + LT.Get("Southern Saudi Arabia");
                break;
            case 4:
                _navigationGriSetting = "7930 " + LT.Get("Labrador Sea");
                break;
            case 5:
                _navigationGriSetting = "7960 " + LT.Get("Gulf of Alaska");
                break;
            case 6:
                _navigationGriSetting = "7970 " + LT.Get("Norwegian Sea");
                break;
            case 7:
                _navigationGriSetting = "7980 " + LT.Get("Southeast USA");
                break;
            case 8:
                _navigationGriSetting = "7990 " + LT.Get("Mediterranean");
                break;
            case 9:
                _navigationGriSetting = "8000 " + LT.Get("Chayka Western");
                break;
            case 10:
                _navigationGriSetting = "8970 " + LT.Get("Great Lakes");
                break;
            case 11:
                _navigationGriSetting = "8990 " + LT.Get("Northeast Saudi Arabia");
                break;
            // Indices 11 and 12 carry the same leading number and differ only in the region text,
            // so the index, not the number, tells the two apart.
            case 12:
                _navigationGriSetting = "8990 " + LT.Get("Northwest Saudi Arabia");
                break;
            case 13:
                _navigationGriSetting = "9940 " + LT.Get("USA West Coast");
                break;
            case 14:
                _navigationGriSetting = "9960 " + LT.Get("Northeast USA");
                break;
            case 15:
                _navigationGriSetting = "9970 " + LT.Get("Northwest Pacific");
                break;
            case 16:
                _navigationGriSetting = "9980 " + LT.Get("Icelandic");
                break;
            case 17:
                _navigationGriSetting = "9990 " + LT.Get("North Pacific");
                break;
            }

            // The current GRI text is shown inside the button label rather than as an editable
            // value. Changing it goes through NavigationGRIChanged, and the label only reflects a
            // new choice when the tree is built again.
            navigationControls[ctrlIndex++] = CreateTreeButton(LT.Get("Group Repetition Interval") + " (" + _navigationGriSetting + ")", "NavigationGRI", "", new EventHandler(NavigationGRIChanged));
            navigationControls[ctrlIndex++] = CreateTDsList();
            branchNavigation.SetLeaves(navigationControls);
            // The finished navigation array is kept in a field, so the dialog can reach these rows
            // after the tree is built.
            _navigationControls = navigationControls;

            // ArrayList.Add returns the position of the new element, so this field records where
            // the Navigation branch sits among the branches built so far.
            _navigationControlsIndex= _branches.Add(branchNavigation);

            NavTreeBranch branchCharting = new NavTreeBranch();
            branchCharting.Title = LT.Get("Chart");

            // Nine fixed slots, written by literal index because every chart row is unconditional.
            Control[] chartingControls = new Control[9];
            chartingControls[0] = CreateTreeButton(LT.Get("C-Map Chart Manager"), "ChartingChartManager", LT.Get("Launch"), new EventHandler(ChartingChartManager_Click));
            chartingControls[1] = CreateTreeButton(LT.Get("C-Map Chart Diagnostics"), "CMapChartDiagnostics", LT.Get("View"), new EventHandler(ViewChartDiagnostics_Click));

            // The icon pairs are copied into an ArrayList of two-item object arrays, holding the
            // key and then the image, which is the shape CreateImageSelectBox receives. The one
            // list is shared by the event-mark and waypoint boxes that follow.
            KeyValuePair<string, Image>[] chartIcons = ChartIcons.Instance.GetChartIconInfoArray();
            ArrayList imageArray = new ArrayList();

            foreach (KeyValuePair<string, Image> item in chartIcons)
            {
                imageArray.Add(new object[] { item.Key, item.Value });
            }

            // The stored IconDescriptor gives both the icon and the colour to preselect. The
            // variable is reused for the waypoint icon, so each read of it must come right after
            // its assignment.
            IconDescriptor curIcon = GlobalProperties.Instance.ChartingDefaultEventMarkIcon;
            chartingControls[2] = CreateImageSelectBox(LT.Get("Default event mark Icon"), "ChartingDefaultEventIcon", imageArray, curIcon.IconID, curIcon.ColorID, new ImageSelectedDelegate(DefaultEventMarkImageChanged));

            curIcon = GlobalProperties.Instance.ChartingDefaultWaypointIcon;
            chartingControls[3] = CreateImageSelectBox(LT.Get("Default Waypoint Icon"), "ChartingDefaultWaypointIcon", imageArray, curIcon.IconID, curIcon.ColorID, new ImageSelectedDelegate(DefaultWaypointImageChanged));

            chartingControls[4] = CreateCheckBox(LT.Get("Guard Zone - Highlight danger objects within guard zone"), "ChartingHighlightDanger", GlobalProperties.Instance.ChartingHighlightDanger, new NavCheckBoxStateChangedEventHandler(ChartingHighlightDangerStateChanged));
            // The guard-zone keys are the angle values themselves. The selection is the stored
            // angle as text, so only the eight listed values 5 to 90 have a matching key.
            string[,] _guardZoneArray = { {"5", "5"}, {"10","10" }, {"15","15" }, {"30","30" }, {"45","45" }, {"60","60" }, {"75","75" }, {"90","90" } };
            chartingControls[5] = CreateListBox(LT.Get("Guard Zone angle (Deg)"), "ChartingGaurdZoneAngle", _guardZoneArray, new NavListboxItemSelectedEventHandler(ChartingGuardZoneAngleListboxValueChanged), GlobalProperties.Instance.ChartingGuardZoneAngle.ToString());         
            // Prediction time uses the same 1 to 60 minute bounds as the navigation predictor.
            chartingControls[6] = CreateNumericBox(LT.Get("Guard Zone Prediction time (1-60 minutes)"), "ChartingPredictionTime", GlobalProperties.Instance.ChartingGuardZonePredictionTime.ToString(), 60, 1,0, new NavTextboxContentChangedEventHandler(ChartingPredictionTimeChanged));

            // The deep contour is converted into the active depth unit. Feet, Fathoms and Meters
            // map to their own properties, and any unknown unit falls back to feet. It is shown
            // with two decimals and an upper value of 9999.
            Depth curDeepContour = GlobalProperties.Instance.ChartingDeepContour;
            double _deepContourValue = 0;
            switch (cInfoDepth.CurrentDisplayUnit)
            {
                case "Feet":
                    _deepContourValue = curDeepContour.InFeet;
                    break;
                case "Fathoms":
                    _deepContourValue = curDeepContour.InFathoms;
                    break;
                case "Meters":
                    _deepContourValue = curDeepContour.InMeters;
                    break;
                default:
                    _deepContourValue = curDeepContour.InFeet;
                    break;
            }
            string _deepContourDisplayValue = _deepContourValue.ToString("0.00", LT.NumberFmt);
            chartingControls[7] = CreateNumericBox(LT.Get("Deep Contour") + " (" + LT.Get(cInfoDepth.CurrentDisplayUnit) + ")", "ChartingDeepContour", _deepContourDisplayValue, 9999, 0,2, new NavTextboxContentChangedEventHandler(ChartingDeepContourChanged));

            chartingControls[8] = CreateTreeButton(LT.Get("Update C-Map Chart from DVD"), "ChartingCMapDVDImage", LT.Get("Update"), new EventHandler(ChartingCMapDVDImage_Click));
            branchCharting.SetLeaves(chartingControls);

            _branches.Add(branchCharting);

            NavTreeBranch branchTracks = new NavTreeBranch();
            branchTracks.Title = LT.Get("Tracks");
            // Four fixed slots for the track-recording settings.
            Control[] tracksControls = new Control[4];

            tracksControls[0] = CreateCheckBox(LT.Get("Record Vessel Tracks"), "TracksRecordVesselTracks", GlobalProperties.Instance.TracksRecordVesselTracks, new NavCheckBoxStateChangedEventHandler(TracksRecordVesselTracksStateChanged));

            Distance _trackCrossTrackMax = GlobalProperties.Instance.TracksCrossTrack;
            decimal _lengthMaxValue;
            string _crossTrackValue;
            string _crossTrackFormat;
            // The cross-track box caps at 3000 for feet, and for any unknown small-distance unit,
            // which is also shown in feet. Meters and yards cap at 1000. The value is rounded to
            // whole units, in keeping with the 0 decimals passed below.
            switch (cInfoSmallDistance.CurrentDisplayUnit)
            {
                case "Feet":
                    _lengthMaxValue = 3000;
                    _crossTrackValue = _trackCrossTrackMax.InFeet.ToString("0");
                    _crossTrackFormat = "(0-3000 " + LT.Get(cInfoSmallDistance.CurrentDisplayUnit) + ")";
                    break;
                case "Meters":
                    _lengthMaxValue = 1000;
                    _crossTrackValue = _trackCrossTrackMax.InMeters.ToString("0");
                    _crossTrackFormat = "(0-1000 " + LT.Get(cInfoSmallDistance.CurrentDisplayUnit) + ")";
                    break;

                case "Yards":
                    _lengthMaxValue = 1000;
                    _crossTrackValue = _trackCrossTrackMax.InYards.ToString("0");
                    _crossTrackFormat = "(0-1000 " + LT.Get(cInfoSmallDistance.CurrentDisplayUnit) + ")";
                    break;

                default:
                    _lengthMaxValue = 3000;
                    _crossTrackValue = _trackCrossTrackMax.InFeet.ToString("0");
                    _crossTrackFormat = "(0-3000 " + LT.Get(cInfoSmallDistance.CurrentDisplayUnit) + ")";
                    break;
            }
            tracksControls[1] = CreateNumericBox(LT.Get("Cross track distance to create track point") + " " + _crossTrackFormat, "TracksCrossTrackDistance", _crossTrackValue, _lengthMaxValue, 0,0, new NavTextboxContentChangedEventHandler(TracksCrossTrackDistanceChanged));

            Distance _tracksDistanceValue = GlobalProperties.Instance.TracksDistanceToCreate;
            decimal _trackDistanceMaxValue;
            decimal _trackDistanceInc;
            string _distanceValue;
            string _distanceFormat;
            // Kilometers allows up to 20 in steps of 0.02. Miles and the nautical fallback allow
            // up to 10 in steps of 0.01. For example, a stored 0.5 NM with nautical display gives
            // the text "0.50" and a label range of "(0.01-10 <unit>)".
            switch (cInfoLargeDistance.CurrentDisplayUnit)
            {
                case "Kilometers":
                    _trackDistanceMaxValue = 20;
                    _trackDistanceInc = 0.02M;
                    _distanceValue = _tracksDistanceValue.InKM.ToString("0.00", LT.NumberFmt);
                    _distanceFormat = "(0" + LT.DecimalSeparator + "02-20 " + LT.Get(cInfoLargeDistance.CurrentDisplayUnit) + ")";
                    break;

                case "Miles":
                    _trackDistanceMaxValue = 10;
                    _trackDistanceInc = 0.01M;
                    _distanceValue = _tracksDistanceValue.InSM.ToString("0.00", LT.NumberFmt);
                    _distanceFormat = "(0" + LT.DecimalSeparator + "01-10 " + LT.Get(cInfoLargeDistance.CurrentDisplayUnit) + ")";
                    break;

                default:
                    _trackDistanceMaxValue = 10;
                    _trackDistanceInc = 0.01M;
                    _distanceValue = _tracksDistanceValue.InNM.ToString("0.00", LT.NumberFmt);
                    _distanceFormat = "(0" + LT.DecimalSeparator + "01-10 " + LT.Get(cInfoLargeDistance.CurrentDisplayUnit) + ")";
                    break;

            }

            tracksControls[2] = CreateNumericBox(LT.Get("Distance to create track point") + " " + _distanceFormat, "TracksDistanceTrackPoint", _distanceValue, _trackDistanceMaxValue, _trackDistanceInc, 2, new NavTextboxContentChangedEventHandler(TracksDistanceTrackPointChanged));
            // Both bounds come straight from the label: 10000 and 1000. The stored count is shown
            // as plain integer text.
            tracksControls[3] = CreateNumericBox(LT.Get("Max track points shown (1,000-10,000)"), "TracksMaxTrackPoints", GlobalProperties.Instance.TracksMaxTrackPoints.ToString(), 10000, 1000, 0, new NavTextboxContentChangedEventHandler(TracksMaxTrackPointsChanged));

            branchTracks.SetLeaves(tracksControls);
            _branches.Add(branchTracks);

            NavTreeBranch branchRadar = new NavTreeBranch();
            branchRadar.Title = LT.Get("Radar");
            // Five fixed radar rows: height, parking angle, power-on action and two buttons.
            Control[] controlsRadar = new Control[5];

            Distance _radarHeight = GlobalProperties.Instance.RadarAntennaHeight;

            double _radarHeightValue;
            // Only Yards and Meters have their own branch. Feet and any unknown small-distance
            // unit both take the default, so the value is shown in feet.
            switch (cInfoSmallDistance.CurrentDisplayUnit)
            {
                case "Yards":
                    _radarHeightValue = _radarHeight.InYards;
                    break;
                case "Meters":
                    _radarHeightValue = _radarHeight.InMeters;
                    break;
                default:
                    _radarHeightValue = _radarHeight.InFeet;
                    break;
            }

            string _radarHeightDispValue = _radarHeightValue.ToString("0.00", LT.NumberFmt);
            controlsRadar[0] = CreateNumericBox(LT.Get("Radar Antenna Height") + " (" + LT.Get(cInfoSmallDistance.CurrentDisplayUnit) + ")", "RadarAntennaHeight", _radarHeightDispValue, 99, 0,2, new NavTextboxContentChangedEventHandler(RadarAntennaHeightChanged));

            Angle _radarOpenArrayParkingAngle = GlobalProperties.Instance.RadarOpenArrayParkingAngle;
            double _radarOpenArrayParkingAngleValue;
            // Degrees for "Deg" and any unknown code, radians for "Rad". The result is formatted
            // with "0", so no fractional part reaches the box, which allows up to 360.
            switch (cInfoBearing.CurrentDisplayUnit)
            {
                case "Deg":
                    _radarOpenArrayParkingAngleValue = _radarOpenArrayParkingAngle.InDeg;
                    break;
                case "Rad":
                    _radarOpenArrayParkingAngleValue = _radarOpenArrayParkingAngle.InRad;
                    break;
                default:
                    _radarOpenArrayParkingAngleValue = _radarOpenArrayParkingAngle.InDeg;
                    break;
            }

            string _radarOpenArrayParkingAngleDispValue = _radarOpenArrayParkingAngleValue.ToString("0");


            controlsRadar[1] = CreateNumericBox(LT.Get("Radar Open Array Parking Angle") + " (" + LT.Get(cInfoBearing.CurrentDisplayUnit) + ")", "RadarParkingAngle", _radarOpenArrayParkingAngleDispValue, 360, 0,0, new NavTextboxContentChangedEventHandler(RadarParkingAngleChanged));

            // Keys are the integer values of RadarStandyMode. The selected key is the stored
            // RadarPowerOnAction converted the same way, so the two stay comparable.
            string[,] _radarPowerOnActionArray = { { ((int)RadarStandyMode.StandBy).ToString(), LT.Get("StandBy") }, { ((int)RadarStandyMode.Off).ToString(), LT.Get("Remain Off") } };
            controlsRadar[2] = CreateListBox(LT.Get("Radar Power on Action"), "RadarPowerOnAction", _radarPowerOnActionArray, new NavListboxItemSelectedEventHandler(RadarPowerOnActionListboxValueChanged), ((int)GlobalProperties.Instance.RadarPowerOnAction).ToString());
            controlsRadar[3] = CreateTreeButton(LT.Get("Radar Information"), "RadarInfo", "Radar Information", new EventHandler(DisplayRadarInformation_Click));
            controlsRadar[4] = CreateTreeButton(LT.Get("Delete Radar Log Files"), "RadarDeleteLogFile", LT.Get("Delete"), new EventHandler(RadarDeleteLogFile_Click));


            branchRadar.SetLeaves(controlsRadar);
            _branches.Add(branchRadar);

            NavTreeBranch branchSounder = new NavTreeBranch();
            branchSounder.Title = LT.Get("Sounder");
            Control[] controlsSounder = new Control[5];

            // The value comes from SounderKeelOffset but the row is labelled Transducer Depth. It
            // is shown in the active depth unit, with feet as the fallback, and capped at 100.
            Depth _sounderKeelOffset = GlobalProperties.Instance.SounderKeelOffset;

            double _sounderKeelOffsetValue;
            switch (cInfoDepth.CurrentDisplayUnit)
            {
                case "Feet":
                    _sounderKeelOffsetValue = _sounderKeelOffset.InFeet;
                    break;
                case "Fathoms":
                    _sounderKeelOffsetValue = _sounderKeelOffset.InFathoms;
                    break;
                case "Meters":
                    _sounderKeelOffsetValue = _sounderKeelOffset.InMeters;
                    break;
                default:
                    _sounderKeelOffsetValue = _sounderKeelOffset.InFeet;
                    break;
            }

            string _sounderKeelOffsetDispValue = _sounderKeelOffsetValue.ToString("0.00", LT.NumberFmt);
            controlsSounder[0] = CreateNumericBox(LT.Get("Transducer Depth") + " (" + LT.Get(cInfoDepth.CurrentDisplayUnit) + ")", "SounderTransducerDepth", _sounderKeelOffsetDispValue, 100, 0,2, new NavTextboxContentChangedEventHandler(SounderTransducerDepthChanged));

            double _sounderTempOffsetValue = GlobalProperties.Instance.SounderWaterTemperatureOffset;
            // The stored offset is treated as Celsius degrees. A temperature difference converts
            // to Fahrenheit by the factor 1.8 alone, with no 32 added, so an offset of 2.0 is
            // shown as 3.6 when DegF is active.
            if (cInfoTemperature.CurrentDisplayUnit == "DegF")
                _sounderTempOffsetValue = _sounderTempOffsetValue * 1.8;

            string _sounderTempOffsetDispValue = _sounderTempOffsetValue.ToString("0.0", LT.NumberFmt);
            // One decimal place, both in the "0.0" text and in the 1 passed for decimals. The
            // bounds of 10 and -10 let the offset go either way.
            controlsSounder[1] = CreateNumericBox(LT.Get("Water Temperature Offset"), "SounderTemperatureOffset", _sounderTempOffsetDispValue, 10, -10,1, new NavTextboxContentChangedEventHandler(SounderTemperatureOffsetChanged));

            // The averaging period is shown as whole seconds with bounds of 99 and 1.
            string _sounderWaterTemperatureFilterValue = GlobalProperties.Instance.SounderWaterTemperatureFilter.ToString();
            controlsSounder[2] = CreateNumericBox(LT.Get("Water Temperature Averaging (Seconds)"), "SounderTemperatureAveraging", _sounderWaterTemperatureFilterValue, 99, 1,0, new NavTextboxContentChangedEventHandler(SounderTemperatureAveragingChanged));

            Speed _sounderStirSpeedOffset = GlobalProperties.Instance.SounderSpeedOffset;
            Speed _sounderStirSpeedFilter = GlobalProperties.Instance.SounderSpeedFilter;
            double _sounderStirSpeedOffsetValue;
            double _sounderStirSpeedFilterValue;
            // Offset and filter are converted together, so they always share a unit. Knots and any
            // unknown code use knots, KPH uses kilometres per hour, and MPH uses InMilePerHour.
            switch (cInfoSpeed.CurrentDisplayUnit)
            {
                case "Knots":
                    _sounderStirSpeedOffsetValue = _sounderStirSpeedOffset.InKnots;
                    _sounderStirSpeedFilterValue = _sounderStirSpeedFilter.InKnots;
                    break;
                case "KPH":
                    _sounderStirSpeedOffsetValue = _sounderStirSpeedOffset.InKPH;
                    _sounderStirSpeedFilterValue = _sounderStirSpeedFilter.InKPH;
                    break;
                case "MPH":
                    _sounderStirSpeedOffsetValue = _sounderStirSpeedOffset.InMilePerHour;
                    _sounderStirSpeedFilterValue = _sounderStirSpeedFilter.InMilePerHour;
                    break;
                default:
                    _sounderStirSpeedOffsetValue = _sounderStirSpeedOffset.InKnots;
                    _sounderStirSpeedFilterValue = _sounderStirSpeedFilter.InKnots;
                    break;
            }

            string _sounderStirSpeedOffsetDispValue = _sounderStirSpeedOffsetValue.ToString("0.00", LT.NumberFmt);
            string _sounderStirSpeedFilterDispValue = _sounderStirSpeedFilterValue.ToString("0.00", LT.NumberFmt);
            // Both speed boxes pass 99 and -99 with two decimals, matching their "0.00" starting
            // text.
            controlsSounder[3] = CreateNumericBox(LT.Get("Sounder Speed Offset") + " (" + LT.Get(cInfoSpeed.CurrentDisplayUnit) + ")", "SounderSpeedOffset", _sounderStirSpeedOffsetDispValue, 99, -99,2, new NavTextboxContentChangedEventHandler(SounderSpeedOffsetChanged));
            controlsSounder[4] = CreateNumericBox(LT.Get("Sounder Speed Filter") + " (" + LT.Get(cInfoSpeed.CurrentDisplayUnit) + ")", "SounderSpeedFilter", _sounderStirSpeedFilterDispValue, 99, -99,2, new NavTextboxContentChangedEventHandler(SounderSpeedFilterChanged));

            branchSounder.SetLeaves(controlsSounder);
            _branches.Add(branchSounder);

            // The AIS branch is built only when AIS is enabled in the application settings. Its
            // rows and their order depend on ShowAISSimulateOption as well.
            if (AppSettingsHelper.AIS)
            {
                NavTreeBranch branchAis = new NavTreeBranch();
                AISHandler aisHandler = SharedModuleManager.AISHandler;
                branchAis.Title = LT.Get("AIS");

                // Clearing is needed because the list still holds the Development buttons, which
                // were already copied out by ToArray.
                controlList.Clear();

                double _filterByDistanceMax;
                double _filterByDistanceMin;
                double _cpaMax;
                double _cpaMin;
                double _proximityRadiusMax;
                double _proximityRadiusMin;
                // Range limits per large-distance unit. Kilometers and Miles have their own
                // limits, and every other unit uses the nautical set. Across units the limits
                // agree within rounding under the standard factors; for example 300 NM is about
                // 555.6 km and 345.2 mi, and 5 NM is about 9.3 km and 5.8 mi.
                switch (cInfoLargeDistance.CurrentDisplayUnit)
                {
                    case "Kilometers":
                        _filterByDistanceMax = 555;
                        _filterByDistanceMin = 0.02;
                        _cpaMax = 9;
                        _cpaMin = 0.02;
                        _proximityRadiusMax = 55;
                        _proximityRadiusMin = 0.02;
                        break;
                    case "Miles":
                        _filterByDistanceMax = 345;
                        _filterByDistanceMin = 0.01;
                        _cpaMax = 6;
                        _cpaMin = 0.01;
                        _proximityRadiusMax = 35;
                        _proximityRadiusMin = 0.01;
                        break;
                    default:
                        _filterByDistanceMax = 300;
                        _filterByDistanceMin = 0.01;
                        _cpaMax = 5;
                        _cpaMin = 0.01;
                        _proximityRadiusMax = 30;
                        _proximityRadiusMin = 0.01;
                        break;
                }

                string _unitName = LT.Get(cInfoLargeDistance.CurrentDisplayUnit);
                string _aisDistanceFormat = "{0:ns.DistanceLarge.-u[0.00]}";
                // Shared range suffix with the minimum at two decimals and the maximum as an
                // integer. With the nautical set, filtering gives " (0.01 - 300 <unit>)" and the
                // CPA limit gives " (0.01 - 5 <unit>)".
                string _rangeFormat = " ({0:0.00} - {1:0} " + _unitName + ")";
                string _filterByDistanceRange = string.Format(LT.NumberFmt, _rangeFormat, _filterByDistanceMin, _filterByDistanceMax);
                // The distance text goes through the dialog's fmt provider with the DistanceLarge
                // pattern, which receives a value in metres. The handler's filter distance is
                // wrapped with Distance.Meters and read back with InMeters, so it is handed over
                // as metres.
                string _filterByDistanceDistance = string.Format(fmt, _aisDistanceFormat, Torrimex.Navsuite.Geo.Distance.Meters(aisHandler.FilterDistanceMax).InMeters);

                string cpaLimitRange = string.Format(LT.NumberFmt, _rangeFormat, _cpaMin, _cpaMax);
                // The CPA value is passed to the same distance pattern as stored, without the
                // Distance round trip used for the filter and proximity values.
                string cpaLimitDistance = string.Format(fmt, _aisDistanceFormat, GlobalProperties.Instance.AISCPAMin);

                string proximityRadiusRange = string.Format(LT.NumberFmt, _rangeFormat, _proximityRadiusMin, _proximityRadiusMax);
                string proximityRadiusDistance = string.Format(fmt, _aisDistanceFormat, Torrimex.Navsuite.Geo.Distance.Meters(GlobalProperties.Instance.AISProximityRadius).InMeters);

                decimal _filterBySpeedMax;
                // The upper speed limit per speed unit. Knots and any unknown code use 270. KPH
                // and MPH use 500 and 311, which agree with 270 knots within rounding.
                switch (cInfoSpeed.CurrentDisplayUnit)
                {
                    case "Knots":
                        _filterBySpeedMax = 270;
                        break;
                    case "KPH":
                        _filterBySpeedMax = 500;
                        break;
                    case "MPH":
                        _filterBySpeedMax = 311;
                        break;
                    default:
                        _filterBySpeedMax = 270;
                        break;
                }

                // The rows are appended in display order. Everything after the optional Simulate
                // row shifts by one when that row is present, so no code here depends on fixed AIS
                // slots.
                controlList.Add(CreateCheckBox(LT.Get("AIS"), "AIS", GlobalProperties.Instance.AISEnabled, new NavCheckBoxStateChangedEventHandler(EnableAISStateChanged)));
                controlList.Add(CreateCheckBox(LT.Get("Dangerous vessel alarm"), "DangerousVesselAlarm", GlobalProperties.Instance.AISDangerousShipAlarm, new NavCheckBoxStateChangedEventHandler(DangerousVesselAlarmStateChanged)));
                controlList.Add(CreateCheckBox(LT.Get("Lost vessel alarm"), "LostVesselAlarm", GlobalProperties.Instance.AISLostShipAlarmOn, new NavCheckBoxStateChangedEventHandler(LostVesselAlarmStateChanged)));
                controlList.Add(CreateCheckBox(LT.Get("Proximity alarm"), "ProximityAlarm", GlobalProperties.Instance.AISProximityAlarmOn, new NavCheckBoxStateChangedEventHandler(ProximityAlarmStateChanged)));
                controlList.Add(CreateCheckBox(LT.Get("Show dangerous only"), "ShowDangerousOnly", aisHandler.DangerousOnly, new NavCheckBoxStateChangedEventHandler(ShowDangerousOnlyStateChanged)));

                // The Simulate checkbox is added only when ShowAISSimulateOption is set. With the
                // option off the branch has one row fewer.
                if (AppSettingsHelper.ShowAISSimulateOption==true)
                {
                    controlList.Add(CreateCheckBox(LT.Get("Simulate"), "Simulate", GlobalProperties.Instance.AISSimulationOn, new NavCheckBoxStateChangedEventHandler(EnableAISSimulationStateChanged)));
                }

                // Bounds from 0 up to 999999999, the largest nine-digit number, with integer text.
                controlList.Add(CreateNumericBox(LT.Get("MMSI"), "AISMMSI", GlobalProperties.Instance.AISMMSI.ToString(), 999999999, 0,0, new NavTextboxContentChangedEventHandler(OwnAISMmsiNumberSelectedNoConfirm)));

                // The double limits from the unit switch are cast to decimal, the type of the
                // bound literals passed to the other numeric boxes.
                controlList.Add(CreateNumericBox(LT.Get("Proximity radius") + proximityRadiusRange, "ProximityRadius", proximityRadiusDistance, (decimal)_proximityRadiusMax, (decimal)_proximityRadiusMin, 2, new NavTextboxContentChangedEventHandler(ProximityRadiusSelected)));
                controlList.Add(CreateNumericBox(LT.Get("TCPA limit") + " (1-60 minutes)", "TCPAlimit", GlobalProperties.Instance.AISTCPAMin.ToString(), 60, 1,0, new NavTextboxContentChangedEventHandler(TCPALimitSelected)));
                controlList.Add(CreateNumericBox(LT.Get("CPA limit") + cpaLimitRange, "CPAlimit", cpaLimitDistance, (decimal)_cpaMax, (decimal)_cpaMin, 2, new NavTextboxContentChangedEventHandler(CPALimitSelected)));
                controlList.Add(CreateTreeButton(LT.Get("AIS List"), "AISList", LT.Get("AIS List"), new EventHandler(AISList_Click)));
                controlList.Add(CreateTreeButton(LT.Get("AIS Safety Msgs"), "AISSafetyMsgs", LT.Get("AIS Safety Msgs"), new EventHandler(AISSafetyMsgs_Click)));
                controlList.Add(CreateTreeButton(LT.Get("Show vessel by type"), "AISFilterByType", LT.Get("Show vessel by type"), new EventHandler(ShowOnlyTheseAISVesselTypes_Click)));
                controlList.Add(CreateNumericBox(LT.Get("Filter by distance") + _filterByDistanceRange, "FilterByDistance", _filterByDistanceDistance, (decimal)_filterByDistanceMax, (decimal)_filterByDistanceMin, 2, new NavTextboxContentChangedEventHandler(FilterByDistanceSelected)));

                // The speed pattern goes through NauticalFormatProvider and the text starts with a
                // space. The label's upper limit comes from _filterBySpeedMax, formatted with no
                // decimals.
                string _filterBySpeedDistance = string.Format(NauticalFormatProvider.Instance, " {0:ns.Speed.-u[0]}", aisHandler.FilterSpeedMin);
                controlList.Add(CreateNumericBox(LT.Get("Filter by speed") + " (0 - " + _filterBySpeedMax.ToString("0") + " " + LT.Get(cInfoSpeed.CurrentDisplayUnit) + ")", "FilterBySpeed", _filterBySpeedDistance, _filterBySpeedMax, 0, 0, new NavTextboxContentChangedEventHandler(FilterBySpeedSelected)));
                controlList.Add(CreateCheckBox(LT.Get("Projected course"), "ProjectedCourse", aisHandler.ProjectedCourse, new NavCheckBoxStateChangedEventHandler(ProjectedCourseSelected)));

                controlList.Add(CreateNumericBox(LT.Get("Projected time") + " (1-60 minutes)", "ProjectedTime", aisHandler.ProjectedTime.ToString(), 60, 1,0, new NavTextboxContentChangedEventHandler(ProjectedTimeSelected)));

                string[,] _aisRangeRingsArray = { { "0", "0" }, { "1", "1" }, { "2", "2" }, { "3", "3" }, { "4", "4" }, { "5", "5" } };
                // Range-ring keys run from 0 to 5. The selection is the handler's RangeRings value
                // as text.
                controlList.Add(CreateListBox(LT.Get("Range rings"), "RangeRings", _aisRangeRingsArray, new NavListboxItemSelectedEventHandler(RangeRingsSelected), aisHandler.RangeRings.ToString()));

                string[,] _aisIconPersistArray = { { "1", "1" }, { "5", "5" }, { "10", "10" }, { "30", "30" } };
                // The list is in minutes while the handler keeps seconds, so the stored value is
                // divided by 60. For example, 600 seconds selects key "10". Only 1, 5, 10 and 30
                // minutes have keys.
                controlList.Add(CreateListBox(LT.Get("Icon Screen Persistence"), "AISIconPersistence", _aisIconPersistArray, new NavListboxItemSelectedEventHandler(IconScreenPersistenceSelected), (aisHandler.GoneTimeOutInSec / 60).ToString()));

                controlList.Add(CreateTreeButton(LT.Get("Reset To Factory Defaults"), "btnResetToFactoryDefaults", LT.Get("Reset To Factory Defaults"), new EventHandler(AISResetToDefaults)));

                branchAis.SetLeaves(controlList.ToArray());
                _navigationControls = controlList.ToArray();
                _navigationControlsIndex = _branches.Add(branchAis);
            }

            NavTreeBranch branchEntertainment = new NavTreeBranch();
            branchEntertainment.Title = LT.Get("Entertainment");

            ctrlIndex = 0;
            // Three fixed entertainment buttons, filled through the reset ctrlIndex.
            Control[] controlsEntertainment = new Control[3];

            controlsEntertainment[ctrlIndex++] = CreateTreeButton(LT.Get("Application Volume Leveling"), "EntertainmentVolumeLevelling", LT.Get("Volume"), new EventHandler(AudioVolumeButtonClick));

            controlsEntertainment[ctrlIndex++] = CreateTreeButton(LT.Get("Music Library"), "EntertainmentMusicLibrary", LT.Get("Edit/Delete"), new EventHandler(MusicLibraryButtonClick));
            controlsEntertainment[ctrlIndex++] = CreateTreeButton(LT.Get("Video Library"), "EntertainmentVideoLibrary", LT.Get("Edit/Delete"), new EventHandler(VideoLibraryButtonClick));

            branchEntertainment.SetLeaves(controlsEntertainment);
            _branches.Add(branchEntertainment);


            NavTreeBranch branchInstallation = new NavTreeBranch();
            branchInstallation.Title = LT.Get("Installation");
            // Read once and used twice: to size the installation array and to decide the top
            // control bar row.
            bool keypadAttached = KeypadHelper.KeypadAttached;
            ctrlIndex = 0;
            // The base size grows by one when a keypad is attached and by one for CyvofenPC. Those
            // are the two conditions that add the Display Top Control Bar row and the PC-only
            // keypad controller and SimNet rows.
            int installationControlCount = 10;
            if (keypadAttached) installationControlCount++;
            if (AppSettingsHelper.Product == ProductCode.CyvofenPC) installationControlCount++;

            Control[] controlsInstallation = new Control[installationControlCount];
            // For CyvofenPC the keypad controller button takes slot 0, so all later installation
            // rows shift down by one.
            if (AppSettingsHelper.Product == ProductCode.CyvofenPC) controlsInstallation[ctrlIndex++] = CreateTreeButton(LT.Get("Manage Keypad Controllers"), "KeypadControllerStatus", LT.Get("Configure"), new EventHandler(KeypadControllerStatus_Click));

            controlsInstallation[ctrlIndex++] = CreateTreeButton(LT.Get("Software Version Information"), "InstallationSoftwareVersion", LT.Get("View"), new EventHandler(InstallationSoftwareVersionClick));

            controlsInstallation[ctrlIndex++] = CreateTreeButton(LT.Get("Network Module Firmware"), "NetworkModuleFirmware", LT.Get("View"), new EventHandler(NetworkModuleFirmwareVersionsClick));
            controlsInstallation[ctrlIndex++] = CreateTreeButton(LT.Get("Network Diagnostics"), "Network Diagnostics", LT.Get("View"), new EventHandler(ViewNetworkConnectionDiagnostics_Click));

            controlsInstallation[ctrlIndex++] = CreateTreeButton(LT.Get("Configure NMEA output"), "InstallationConfigureNMEA", LT.Get("Configure"), new EventHandler(InstallationConfigureNMEAButtonClick));

            // Baud keys are the rates themselves. The current InstallationNMEABaudRate as text
            // must be 4800 or 19200 to find a key.
            string[,] _nmeaBaudRateArray = { { "4800", "4800" }, { "19200", "19200" } };
            controlsInstallation[ctrlIndex++] = CreateListBox(LT.Get("NMEA Baud Rate"), "InstallationNMEABaudRate", _nmeaBaudRateArray, new NavListboxItemSelectedEventHandler(NMEABaudRateValueChanged), GlobalProperties.Instance.InstallationNMEABaudRate.ToString());

            // A table of node status entries keyed by machine name. Both a null table and a
            // missing entry leave the label suffix empty.
            IDictionary nodes = NodeStatusRegister.Instance.GetNodeStatusTable();
            string isMasterNode = string.Empty;
            if (nodes != null)
            {
                // The non-generic IDictionary indexer returns null for an absent key, so a machine
                // that is not registered gives a null node rather than an exception.
                ServerStatusTracking.NodeStatusRegisterEntry node = (ServerStatusTracking.NodeStatusRegisterEntry)nodes[System.Environment.MachineName];
                if (node != null)
                {
                    // The entry's MasterNode value is shown in brackets after the Change Master
                    // title.
                    isMasterNode = "(" + node.MasterNode + ")";
                }
            }

            controlsInstallation[ctrlIndex++] = CreateTreeButton(LT.Get("Change Master") + " " + isMasterNode, "InstallationChangeMaster", LT.Get("Change"), new EventHandler(ChangeMasterButtonClick));

            string _selectedMediaPath = GlobalProperties.Instance.EntertainmentMusicLibraryLocation;
            string MediaLibraryDirectory = LT.Get("(None Set)");
            // Both null and empty paths keep the translated "(None Set)" text.
            if (_selectedMediaPath != null && _selectedMediaPath != String.Empty)
            {
                // Splits on backslashes and shows the third segment. For example, "D:\Media\Music"
                // splits into "D:", "Media" and "Music", and the label shows "(Music)". A path
                // with two or fewer segments keeps "(None Set)".
                string[] split = _selectedMediaPath.Split('\\');
                if (split != null && split.Length > 2)
                {
                    MediaLibraryDirectory = "(" + split[2] + ")";
                }
            }
            controlsInstallation[ctrlIndex++] = CreateTreeButton(LT.Get("Change Location of Media Storage") + " " + MediaLibraryDirectory, "InstallationChangeMedia", LT.Get("Change"), new EventHandler(ChangeMediaButtonClick));
            // The top control bar checkbox appears only for non-PC products with a keypad
            // attached.
            if (AppSettingsHelper.Product != ProductCode.CyvofenPC)
            {
                if (keypadAttached)
                {

                    // SettingIsOn returns a nullable bool. When there is no stored setting the bar
                    // counts as shown.
                    bool topMenuSetting = GUIUserSettingsController.Instance.SettingIsOn("TopMenu") ?? true;
                    controlsInstallation[ctrlIndex++] = CreateCheckBox(LT.Get("Display Top Control Bar"), "InstallationDisplayControlBar", topMenuSetting, new NavCheckBoxStateChangedEventHandler(InstallationDisplayControlBar));
                }
            }
            controlsInstallation[ctrlIndex++] = CreateTreeButton(LT.Get("Upgrade Software"), "InstallationUpgrade", "Upgrade", new EventHandler(UpgradeDisplaySoftware));

            // Heading priority keys are "0" and "1", compared with the integer value of
            // HeadingPriority, so the enum numbering must keep True as 0 and Magnetic as 1.
            string[,] _systemHeadingPriority = { { "0", LT.Get("True") }, { "1", LT.Get("Magnetic") } };
            controlsInstallation[ctrlIndex++] = CreateListBox(LT.Get("Heading Priority"), "InstallationHeadingPriority", _systemHeadingPriority, new NavListboxItemSelectedEventHandler(HeadingPriorityListboxValueChanged), ((int)GlobalProperties.Instance.HeadingPriority).ToString());
            if (AppSettingsHelper.Product == ProductCode.CyvofenPC)
            {
                // The SimNet instance ID row is PC-only. It is bounded from 0 to 252 and starts
                // from the ID the keypad manager reports.
                controlsInstallation[ctrlIndex++] = CreateNumericBox(LT.Get("SimNet Device Instance ID"), "SimNetDeviceInstanceID", SimnetKeypadManager.Instance.GetSimNetDeviceInstanceID().ToString(), 252, 0, 0, new NavTextboxContentChangedEventHandler(SimNetDeviceInstanceIDChanged));
            }
            branchInstallation.SetLeaves(controlsInstallation);
            _branches.Add(branchInstallation);

            NavTreeBranch branchVesselStatistics = new NavTreeBranch();
            branchVesselStatistics.Title = LT.Get("Vessel Statistics");
            // Three fixed slots for speed, draft and safe depth.
            Control[] controlsVesselStatistics = new Control[3];

            string NavSpeedValue = string.Empty;
            Speed _navSpeedValue = GlobalProperties.Instance.VesselStatisticsCruisingSpeed;
            // The cruising speed is rounded to a whole number in the active speed unit, with knots
            // as the fallback, and capped at 999.
            switch (cInfoSpeed.CurrentDisplayUnit)
            {
                case "Knots":
                    NavSpeedValue = _navSpeedValue.InKnots.ToString("0");
                    break;

                case "KPH":
                    NavSpeedValue = _navSpeedValue.InKPH.ToString("0");
                    break;

                case "MPH":
                    NavSpeedValue = _navSpeedValue.InMilePerHour.ToString("0");
                    break;

                default:
                    NavSpeedValue = _navSpeedValue.InKnots.ToString("0");
                    break;
            }
            ctrlIndex = 0;
            controlsVesselStatistics[ctrlIndex++] = CreateNumericBox(LT.Get("Cruising Speed") + " (" + LT.Get(cInfoSpeed.CurrentDisplayUnit) + ")", "VesselCruisingSpeed", NavSpeedValue, 999, 0,0, new NavTextboxContentChangedEventHandler(VesselCruisingSpeedChanged));

            Depth _vesselStatisticsDraft = GlobalProperties.Instance.VesselStatisticsDraft;
            // The Safe Depth row reads ChartingSafetyContour, so this row and the chart safety
            // contour are one stored value.
            Depth _vesselStatisticsSafeDepth = GlobalProperties.Instance.ChartingSafetyContour;
            double draft, safeDepth;
            // Draft and safe depth convert together into the same depth unit. Feet is used for the
            // Feet case and for any unknown code.
            switch (cInfoDepth.CurrentDisplayUnit)
            {
                case "Feet":
                    draft = _vesselStatisticsDraft.InFeet;
                    safeDepth = _vesselStatisticsSafeDepth.InFeet;
                    break;
                case "Meters":
                    draft = _vesselStatisticsDraft.InMeters;
                    safeDepth = _vesselStatisticsSafeDepth.InMeters;
                    break;
                case "Fathoms":
                    draft = _vesselStatisticsDraft.InFathoms;
                    safeDepth = _vesselStatisticsSafeDepth.InFathoms;
                    break;
                default:
                    draft = _vesselStatisticsDraft.InFeet;
                    safeDepth = _vesselStatisticsSafeDepth.InFeet;
                    break;
            }

            String _vesselStatisticsDraftValue = draft.ToString("0.00", LT.NumberFmt);
            String _vesselStatisticsSafeDepthValue = safeDepth.ToString("0.00", LT.NumberFmt);

            controlsVesselStatistics[ctrlIndex++] = CreateNumericBox(LT.Get("Draft") + " (" + LT.Get(cInfoDepth.CurrentDisplayUnit) + ")", "VesselDraft", _vesselStatisticsDraftValue, 99, 0,2, new NavTextboxContentChangedEventHandler(VesselDraftChanged));
            controlsVesselStatistics[ctrlIndex++] = CreateNumericBox(LT.Get("Safe Depth (Draft + a safety margin)") + " (" + LT.Get(cInfoDepth.CurrentDisplayUnit) + ")", "VesselSafeDepth", _vesselStatisticsSafeDepthValue, 99, 0,2, new NavTextboxContentChangedEventHandler(VesselSafeDepthChanged));

            branchVesselStatistics.SetLeaves(controlsVesselStatistics);
            _branches.Add(branchVesselStatistics);


            // Defaults used when there is no proxy or a hardware call fails: beeps off, keypad
            // backlight 0 and both screen backlight levels 1. These defaults are also the lowest
            // values the PC backlight boxes accept.
            bool _keyboardBeepsEnabled = false;
            byte _keypadBacklightLevel = 0;
            byte _screenBacklightLevel = 1;
            byte _screenBacklightLevelDigitalOnly = 1;

            string _pcFirmwareVersionString = null;
            string _pcModelName = null;
            // All hardware reads share one try block. An exception at any step stops the remaining
            // reads, leaving their defaults, while the values read before it are kept.
            if (cipProxy != null)
            {
                try
                {
                    cipProxy.GetPCFirmwareVersion(out _pcFirmwareVersionString, out _pcModelName);
                    _keypadBacklightLevel = cipProxy.GetKeypadBacklightLevelConfig();
                    // Each screen level is shown as one more than the position
                    // BacklightForm.IndexOf reports, in the 1 to 20 range the PC boxes accept. The
                    // byte cast keeps only the low eight bits of the sum.
                    _screenBacklightLevel = (byte)(1 + BacklightForm.IndexOf(cipProxy.GetScreenBacklightLevel()));
                    _screenBacklightLevelDigitalOnly = (byte)(1 + BacklightForm.IndexOf(cipProxy.GetScreenBacklightLevelDigitalOnly()));

                    // Scans a 4 by 4 grid of key beep settings. Beeps count as enabled if any key
                    // has Press, PressAndRelease or ConfigurableBeep. One match is enough, and
                    // later entries never switch the flag back off.
                    KeyBeepType[][] keyBeepMaskConfig = cipProxy.GetKeyBeepMaskConfig();
                    for (int row = 0; row < 4; row++)
                    {
                        for (int column = 0; column < 4; column++)
                        {
                            if ((keyBeepMaskConfig[row][column] == KeyBeepType.Press) || (keyBeepMaskConfig[row][column] == KeyBeepType.PressAndRelease) || (keyBeepMaskConfig[row][column] == KeyBeepType.ConfigurableBeep))
                            {
                                _keyboardBeepsEnabled = true;
                            }
                        }
                    }

                }
                catch
                {
                }
            }

            NavTreeBranch branchSystem = new NavTreeBranch();
            branchSystem.Title = LT.Get("System");
            ctrlIndex = 0;
            bool hasControlBar = true;
            Control[] controlsSystem;

            // Cyvofen6000i hardware whose reported model differs from the one literal checked gets
            // one extra row for the screen resolution list. A null model name, as when there is no
            // proxy, also counts as different.
            if ((AppSettingsHelper.Product == ProductCode.Cyvofen6000i) && (_pcModelName != "Mako"))
            {
                controlsSystem = new Control[NUM_VISIBLE_ROWS + 1];
            }
            else
            {
                controlsSystem = new Control[NUM_VISIBLE_ROWS];
                hasControlBar = false;
            }

            // The first system row is always the device name text box, starting from the machine
            // name of the local computer.
            controlsSystem[ctrlIndex++] = CreateTextBox(LT.Get("Processor Name"), "DeviceName", System.Environment.MachineName, new NavTextboxContentChangedEventHandler(DeviceNameChanged));

            if (hasControlBar == true)
            {

                // Only a 1024 by 768 primary screen preselects key "1". Every other size,
                // including sizes not in the list, preselects "0".
                Screen fullScreen = Screen.PrimaryScreen;
                int width = fullScreen.Bounds.Width;
                int height = fullScreen.Bounds.Height;
                string useSmall;
                if (width == 1024 && height == 768)
                    useSmall = "1";
                else
                    useSmall = "0";


                string[,] _screenResolutionArray = { { "0", "800x600" }, { "1", "1024x768" } };
                controlsSystem[ctrlIndex++] = CreateListBox(LT.Get("Screen Resolution"), "ScreenResolution", _screenResolutionArray, new NavListboxItemSelectedEventHandler(UseSmallValueChanged), useSmall);
            }
            // Each language name serves as both the key and the display text. The selection is the
            // stored SystemLanguage, so it must match one of the names exactly.
            List<string> languages = LT.GetAvailableLanguages();
            string[,] availableLanguages = new string[languages.Count, 2];

            for (int i = 0; i < languages.Count; i++)
            {
                availableLanguages[i, 0] = languages[i];
                availableLanguages[i, 1] = languages[i];
            }

            controlsSystem[ctrlIndex++] = CreateListBox(LT.Get("Language"), "SystemLanguage", availableLanguages, new NavListboxItemSelectedEventHandler(LanguageValueChanged), LocalSetupProperties.Instance.SystemLanguage);
            // The decimal separator row needs the "+DS" feature. Its keys are the separator
            // characters themselves, so LT.DecimalSeparator selects the current one.
            if (AppSettingsHelper.Feature("+DS"))
            {
                string[,] _decSepArray = { { ".", LT.Get("_decPoint") }, { ",", LT.Get("_decComma") } };
                controlsSystem[ctrlIndex++] = CreateListBox("Decimal Separator", "DecSep", _decSepArray, new NavListboxItemSelectedEventHandler(DecSepValueChanged), LT.DecimalSeparator);
            }
            // Only master node candidates get the time zone button. Its label shows the
            // daylight-saving name when today is in daylight saving time, and the standard name
            // otherwise.
            if (NodeStatusRegister.Instance.IsMasterNodeCandidate)
            {
                controlsSystem[ctrlIndex++] = CreateTreeButton(LT.Get("Select Time Zone") + " (" + (DateTime.Today.IsDaylightSavingTime() ? TimeZoneInformation.CurrentTimeZone.DaylightName : TimeZoneInformation.CurrentTimeZone.StandardName) + ")", "SystemTimeZone", "Change", new EventHandler(SystemTimeZoneClick));
            }

            string _systemTimeFormatValue = "0";
            // "24L" gives key "0" and "12L" gives "1". Any other time unit leaves the initial "0",
            // the 24-hour choice.
            switch (cInfoTimeFormat.CurrentUnit)
            {
                case "24L":
                    _systemTimeFormatValue = "0";
                    break;
                case "12L":
                    _systemTimeFormatValue = "1";
                    break;
            }

            string[,] _appTimeFormat = { { "0", "24" }, { "1", "12" } };
            controlsSystem[ctrlIndex++] = CreateListBox(LT.Get("Time Format"), "SystemTimeFormat", _appTimeFormat, new NavListboxItemSelectedEventHandler(TimeFormatValueChanged), _systemTimeFormatValue);
            // Keys are .NET date format strings and the labels are their upper-case forms. The
            // stored SystemDateFormat must equal one of the two keys.
            string[,] _systemDateFormat = { { "MM/dd/yy", "MM/DD/YY" }, { "dd/MM/yy", "DD/MM/YY" } };
            controlsSystem[ctrlIndex++] = CreateListBox(LT.Get("Date Format"), "DateFormat", _systemDateFormat, new NavListboxItemSelectedEventHandler(DateFormatValueChanged), GlobalProperties.Instance.SystemDateFormat);

            // Cyvofen6000i adds keypad beeps, keypad backlight and touch calibration. CyvofenPC
            // adds the two screen backlight levels. Other products add no rows here.
            switch (AppSettingsHelper.Product)
            {
                case ProductCode.Cyvofen6000i:
                    controlsSystem[ctrlIndex++] = CreateCheckBox(LT.Get("Keypad Beeps"), "SystemKeyboardBeeps", _keyboardBeepsEnabled, new NavCheckBoxStateChangedEventHandler(KeyboardBeepsValueChanged));
                    controlsSystem[ctrlIndex++] = CreateNumericBox(LT.Get("Keypad Backlight Level (0 - 100)"), "SystemKeypadBacklightLevel", _keypadBacklightLevel.ToString(), 100, 0,0, new NavTextboxContentChangedEventHandler(KeypadBacklightLevelChanged));
                    controlsSystem[ctrlIndex++] = CreateTreeButton(LT.Get("Calibrate Touch Screen"), "SystemCalibrateScreen", LT.Get("Calibrate"), new EventHandler(CalibrateScreenValueChanged));
                    break;

                case ProductCode.CyvofenPC:
                    controlsSystem[ctrlIndex++] = CreateNumericBox(LT.Get("_DisplayOneBacklightLevel"), "SystemDisplayOneBacklightLevel", _screenBacklightLevel.ToString(), 20, 1,0, new NavTextboxContentChangedEventHandler(DisplayOneBacklightLevelChanged));
                    controlsSystem[ctrlIndex++] = CreateNumericBox(LT.Get("_DisplayTwoBacklightLevel"), "SystemDisplayTwoBacklightLevel", _screenBacklightLevelDigitalOnly.ToString(), 20, 1,0, new NavTextboxContentChangedEventHandler(DisplayTwoBacklightLevelChanged));
                    break;
            }
            // These three buttons are always the last rows of the System branch, after whatever
            // optional rows were added above.
            controlsSystem[ctrlIndex++] = CreateTreeButton(LT.Get("Restart Software"), "RestartSoftware", "", new EventHandler(RestartSoftware_Click));
            controlsSystem[ctrlIndex++] = CreateTreeButton(LT.Get("Synchronize System Time"), "SynchroniseTime", "", new EventHandler(SynchronizeTimeCommandClick));
            controlsSystem[ctrlIndex++] = CreateTreeButton(LT.Get("Data Channel Diagnostics"), "DataChannelDiagnostics", "", new EventHandler(DataChannelDiagnosticsClick));
            branchSystem.SetLeaves(controlsSystem);
            _branches.Add(branchSystem);

            // Every product except CyvofenPC gets an Import/Export group with one button. For the
            // PC product nothing is added, and Backup/Restore follows System directly.
            switch (AppSettingsHelper.Product)
            {
                case ProductCode.CyvofenPC:
                    break;
                default:
                    NavTreeBranch branchUpgradeImportExport = new NavTreeBranch();

                    branchUpgradeImportExport.Title = LT.Get("Import/Export");

                    Control[] importExportControls = new Control[1];
                    importExportControls[0] = CreateTreeButton(LT.Get("Import from other Cyvofen"), "ChartingImportCyvofen", LT.Get("Import"), new EventHandler(ImportFromOtherCyvofenClick));

                    branchUpgradeImportExport.SetLeaves(importExportControls);
                    _branches.Add(branchUpgradeImportExport);
                    break;
                    
            }
            // Backup/Restore offers separate commands for navigation data, local settings and
            // global settings, each with its own handler.
            NavTreeBranch branchBackupRestore = new NavTreeBranch();
            branchBackupRestore.Title = LT.Get("Backup/Restore");
            Control[] backupRestoreControls = new Control[3];
            backupRestoreControls[0] = CreateTreeButton(LT.Get("Routes Tracks and Waypoints"), "SystemRestoreNavigationData", LT.Get("Routes Tracks and Waypoints"), new EventHandler(OnSystemRestoreNavigationDataCmd));
            backupRestoreControls[1] = CreateTreeButton(LT.Get("Local Settings"), "SystemRestoreLocalSettings", LT.Get("Restore Local Settings"), new EventHandler(OnSystemRestoreSettingsCmd));
            backupRestoreControls[2] = CreateTreeButton(LT.Get("Global Settings"), "SystemRestoreGlobalSettings", LT.Get("Restore Global Settings"), new EventHandler(OnSystemRestoreGlobalSettingsCmd));
            branchBackupRestore.SetLeaves(backupRestoreControls);
            _branches.Add(branchBackupRestore);

            // Factory defaults mirror the three backup categories, using separate handlers for
            // deleting navigation data and restoring local and global settings.
            NavTreeBranch branchFactoryDefaults = new NavTreeBranch();
            branchFactoryDefaults.Title = LT.Get("Reset To Factory Defaults");
            Control[] factoryDefaultsControls = new Control[3];
            factoryDefaultsControls[0] = CreateTreeButton(LT.Get("Routes Tracks and Waypoints"), "SystemRestoreNavigationDataFactoryDefaults", LT.Get("Delete Routes Tracks and Waypoints"), new EventHandler(OnSystemRestoreNavigationDataFactoryDefaultsCmd));
            factoryDefaultsControls[1] = CreateTreeButton(LT.Get("Local Settings"), "SystemRestoreLocalDataFactoryDefaults", LT.Get("Restore Local Settings"), new EventHandler(OnSystemRestoreLocalSettingsFactoryDefaultsCmd));
            factoryDefaultsControls[2] = CreateTreeButton(LT.Get("Global Settings"), "SystemRestoreGlobalDataFactoryDefaults", LT.Get("Restore Global Settings"), new EventHandler(OnSystemRestoreGlobalSettingsFactoryDefaultsCmd));
            branchFactoryDefaults.SetLeaves(factoryDefaultsControls);
            _branches.Add(branchFactoryDefaults);

            // The scroll control is added and its click handler subscribed only when a mouse is
            // connected. Without a mouse the dialog has no scroll buttons.
            if (AppSettingsHelper.IsMouseConnected)
            {
                Controls.Add(_scroll);
                _scroll.ButtonClicked += new NavScrollButtonClickedDelegate(ScrollButtonClicked);
            }

            _backPanel.Controls.Add(_tree);
            // ArrayList.ToArray with the element type produces a typed array, so _branches must
            // hold only NavTreeBranch objects. The tree shows the groups in the order they were
            // added above.
            _tree.SetBranches((NavTreeBranch[])_branches.ToArray(typeof(NavTreeBranch)));

            // Subscribed after SetBranches, so the handler is attached only once the tree already
            // holds all of its branches.
            _tree.ConfigurationChanged += new NavTreeConfigurationChangedEventHandler(TreeConfigurationChanged);

        }       

    }
}
