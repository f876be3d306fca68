/*
 * Keeps the unit-dependent controls of the system setup dialog in step with the current unit and
 * mode settings, and lays out its tree and scroll bar. Attributed handlers receive change
 * notifications, refresh a cached unit-info field from fmt where one exists, and then call an
 * UpdateFor method or write a list box directly. Each UpdateFor method looks up controls by name
 * with GetControl, reads stored values from the GlobalProperties singleton, converts them into the
 * new unit, formats them with LT.NumberFmt and writes Content and Title. Controls missing from the
 * dialog are skipped, so the same handlers work whichever setup pages are built.
 * OnSimulateSpeedChanged depends on cInfoSpeed having been refreshed by OnSpeedUnitsChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Navsuite.ChannelManager;
using Torrimex.Navsuite.Common;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.Common.UnitConversion;
using Torrimex.Navsuite.EventMediatorInterface;
using Torrimex.Navsuite.EventMediatorPublishableEvents;
using Torrimex.Navsuite.SetupProperties;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.MenuController;
using Torrimex.Navsuite.UI;
using Torrimex.Navsuite.SharedLocalModules;
using Torrimex.Navsuite.SharedLocalModules.AIS;
using Torrimex.Navsuite.DeviceManagement;

namespace Torrimex.Navsuite.Applications.Dialog
{
	public partial class SystemSetupDialog : NavDialog
	{
		#region UI Setup/Control Event Methods



        /// <summary>
        /// Rewrites the five speed-related numeric boxes and the speed unit list box for newUnits.
        /// Each stored setting is converted with the matching In property, and each title gets the
        /// unit name appended, plus a range where the value is limited. Any unit value other than
        /// KPH or MPH is treated as knots.
        /// </summary>
        private void UpdateForSpeedUnitsChange(SpeedUnits newUnits)
        {
            // A null from GetControl passes these casts unchanged and is handled by the null
            // checks further down. A control of another type under one of these names would make
            // the cast throw.
            NavNumericBox simSpeedControl = (NavNumericBox)GetControl("SimulateSpeed");
            NavNumericBox sounderSpeedOffsetControl = (NavNumericBox)this.GetControl("SounderSpeedOffset");
            NavNumericBox sounderSpeedFilterControl = (NavNumericBox)this.GetControl("SounderSpeedFilter");
            NavNumericBox cruisingSpeedControl = (NavNumericBox)this.GetControl("VesselCruisingSpeed");
            NavNumericBox filterBySpeedControl = (NavNumericBox)this.GetControl("FilterBySpeed");
            NavListBox unitsSpeedControl = (NavListBox)this.GetControl("UnitsSpeed");
			
            // The title prefixes are left open on purpose, and each case closes them. For KPH the
            // simulate title becomes "Simulate Speed (1-" + "100 KPH)", giving "Simulate Speed
            // (1-100 KPH)".
            string spdTitle = LT.Get("Simulate Speed") + " (1-";
            string snrOffsetTitle = LT.Get("Sounder Speed Offset") + " (";
            string snrSpdFltTitle = LT.Get("Sounder Speed Filter") + " (";
            string vslCrSpdTitle = LT.Get("Cruising Speed") + " (";
            string filterBySpdTitle = LT.Get("Filter by speed") + " (";

            double speedValue;
            double speedOffsetValue;
            double sounderSpeedFilter;
            double cruisingSpeedValue;
            double filterBySpeedValue;
            // Upper bound for the filter-by-speed box in the chosen unit. 500 KPH, 311 MPH and 270
            // knots are roughly the same speed.
            decimal maxFilterValue;

            // FilterSpeedMin is wrapped as meters per second below before it is converted, so the
            // AIS filter value is treated as m/s here.
            AISHandler aisHandler = SharedModuleManager.AISHandler;

            switch (newUnits)
            {
                case SpeedUnits.KPH:
                {
                    string kph = LT.Get("KPH");
                    speedValue = SetupProperties.GlobalProperties.Instance.SimulateSpeed.InKPH;
                    spdTitle = spdTitle + "100 " + kph + ")";
                    speedOffsetValue = SetupProperties.GlobalProperties.Instance.SounderSpeedOffset.InKPH;
                    snrOffsetTitle = snrOffsetTitle + kph + ")";
                    sounderSpeedFilter = SetupProperties.GlobalProperties.Instance.SounderSpeedFilter.InKPH;
                    snrSpdFltTitle = snrSpdFltTitle + kph + ")";
                    cruisingSpeedValue = SetupProperties.GlobalProperties.Instance.VesselStatisticsCruisingSpeed.InKPH;
                    vslCrSpdTitle = vslCrSpdTitle + kph + ")";
                    filterBySpeedValue = Speed.MetersPerSecond(aisHandler.FilterSpeedMin).InKPH;
                    filterBySpdTitle = filterBySpdTitle + "0 - 500 " + kph + ")";
                    maxFilterValue = 500;
                    break;
                }
                case SpeedUnits.MPH:
                {
                    string mph = LT.Get("MPH");
                    speedValue = SetupProperties.GlobalProperties.Instance.SimulateSpeed.InMilePerHour;
                    spdTitle = spdTitle + "60 " + mph + ")";
                    speedOffsetValue = SetupProperties.GlobalProperties.Instance.SounderSpeedOffset.InMilePerHour;
                    snrOffsetTitle = snrOffsetTitle + mph + ")";
                    sounderSpeedFilter = SetupProperties.GlobalProperties.Instance.SounderSpeedFilter.InMilePerHour;
                    snrSpdFltTitle = snrSpdFltTitle + mph + ")";
                    cruisingSpeedValue = SetupProperties.GlobalProperties.Instance.VesselStatisticsCruisingSpeed.InMilePerHour;
                    vslCrSpdTitle = vslCrSpdTitle + mph + ")";
                    filterBySpeedValue = Speed.MetersPerSecond(aisHandler.FilterSpeedMin).InMilePerHour;
                    filterBySpdTitle = filterBySpdTitle + "0 - 311 " + mph + ")";
                    maxFilterValue = 311;
                    break;
                }
                // The default label also catches any unlisted enum value, so every variable is
                // assigned before use after the switch.
                case SpeedUnits.Knots:
                default:
                {
                    string knot = LT.Get("Knots");
                    speedValue = SetupProperties.GlobalProperties.Instance.SimulateSpeed.InKnots;
                    spdTitle = spdTitle + "50 " + knot + ")";
                    speedOffsetValue = SetupProperties.GlobalProperties.Instance.SounderSpeedOffset.InKnots;
                    snrOffsetTitle = snrOffsetTitle + knot + ")";
                    sounderSpeedFilter = SetupProperties.GlobalProperties.Instance.SounderSpeedFilter.InKnots;
                    snrSpdFltTitle = snrSpdFltTitle + knot + ")";
                    cruisingSpeedValue = SetupProperties.GlobalProperties.Instance.VesselStatisticsCruisingSpeed.InKnots;
                    vslCrSpdTitle = vslCrSpdTitle + knot + ")";
                    filterBySpeedValue = Speed.MetersPerSecond(aisHandler.FilterSpeedMin).InKnots;
                    filterBySpdTitle = filterBySpdTitle + "0 - 270 " + knot + ")";
                    maxFilterValue = 270;
                    break;
                }
            }

            // The simulate speed, offset and filter values are shown with two decimals in the
            // translation number format, so 12.345 knots becomes "12.35". The cruising speed and
            // filter-by-speed values are rounded to whole numbers with the default culture, so
            // 12.6 becomes "13".
            string simSpeed = speedValue.ToString("0.00", LT.NumberFmt);
            string sounderSpeedOffset = speedOffsetValue.ToString("0.00", LT.NumberFmt);
            string sounderSpeedFltr = sounderSpeedFilter.ToString("0.00", LT.NumberFmt);
            string cruisingSpeed = cruisingSpeedValue.ToString("0");
            string filterBySpeed = filterBySpeedValue.ToString("0");

            // Each control is updated only if it exists in the dialog. A missing control is
            // silently skipped rather than stopping the remaining updates.
            if (unitsSpeedControl != null)
            {
                unitsSpeedControl.Content = LT.Get(newUnits);
            }

            if (simSpeedControl != null)
            {
                simSpeedControl.Content = simSpeed;
                simSpeedControl.Title = spdTitle;
            }
            if (sounderSpeedOffsetControl != null)
            {
                sounderSpeedOffsetControl.Content = sounderSpeedOffset;
                sounderSpeedOffsetControl.Title = snrOffsetTitle;
            }
            if (sounderSpeedFilterControl != null)
            {
                sounderSpeedFilterControl.Content = sounderSpeedFltr;
                sounderSpeedFilterControl.Title = snrSpdFltTitle;
            }
            if (cruisingSpeedControl != null)
            {
                cruisingSpeedControl.Content = cruisingSpeed;
                cruisingSpeedControl.Title = vslCrSpdTitle;
            }
            if (filterBySpeedControl != null)
            {
                filterBySpeedControl.Content = filterBySpeed;
                filterBySpeedControl.Title = filterBySpdTitle;
                // The limits are reset on every unit change so the accepted range of 0 to
                // maxFilterValue matches the unit shown in the title.
                filterBySpeedControl.SetLimits(0, maxFilterValue);
            }

        }

        /// <summary>
        /// Rewrites the four depth numeric boxes and the depth unit list box for newUnits. The
        /// transducer depth box shows the stored SounderKeelOffset, and the safe depth box shows
        /// ChartingSafetyContour. Any value other than Fathoms or Meters is treated as feet.
        /// </summary>
        private void UpdateForDepthUnitsChanged(DepthUnits newUnits)
        {
            NavNumericBox chDeepContour = (NavNumericBox)GetControl("ChartingDeepContour");
            NavNumericBox snrTransducerDepth = (NavNumericBox)GetControl("SounderTransducerDepth");
            NavNumericBox vDraft = (NavNumericBox)GetControl("VesselDraft");
            NavNumericBox vSafeDepth = (NavNumericBox)GetControl("VesselSafeDepth");
            NavListBox unitsDepth = (NavListBox)GetControl("UnitsDepth");

            // As in the speed method, each title is left open with " (" and closed by the unit
            // name in the chosen case, giving for example "Draft (Meters)".
            string chDeepContourTitle = LT.Get("Deep Contour") + " (";
            string chDeepContourValue;
            string snrTransducerDepthTitle = LT.Get("Transducer Depth") + " (";
            string snrTransducerDepthValue;
            string vDraftTitle = LT.Get("Draft") + " (";
            string vDraftValue;
            string vSafeDepthTitle = LT.Get("Safe Depth (Draft + a safety margin)") + " (";
            string vSafeDepthValue;
            double chDeepContourTemp;
            double snrTransducerDepthTemp;
            double vDraftTemp;
            double vSafeDepthTemp;

            switch (newUnits)
            {
                case DepthUnits.Fathoms:
                {
                    string fathomUnit = LT.Get("Fathoms");
                    chDeepContourTemp = SetupProperties.GlobalProperties.Instance.ChartingDeepContour.InFathoms;
                    chDeepContourTitle = chDeepContourTitle + fathomUnit + ")";
                    snrTransducerDepthTemp = SetupProperties.GlobalProperties.Instance.SounderKeelOffset.InFathoms;
                    snrTransducerDepthTitle = snrTransducerDepthTitle + fathomUnit + ")";
                    vDraftTemp = SetupProperties.GlobalProperties.Instance.VesselStatisticsDraft.InFathoms;
                    vDraftTitle = vDraftTitle + fathomUnit + ")";
                    vSafeDepthTemp = SetupProperties.GlobalProperties.Instance.ChartingSafetyContour.InFathoms;
                    vSafeDepthTitle = vSafeDepthTitle + fathomUnit + ")";
                    break;
                }
                case DepthUnits.Meters:
                {
                    string meterUnit = LT.Get("Meters");
                    chDeepContourTemp = SetupProperties.GlobalProperties.Instance.ChartingDeepContour.InMeters;
                    chDeepContourTitle = chDeepContourTitle + meterUnit + ")";
                    snrTransducerDepthTemp = SetupProperties.GlobalProperties.Instance.SounderKeelOffset.InMeters;
                    snrTransducerDepthTitle = snrTransducerDepthTitle + meterUnit + ")";
                    vDraftTemp = SetupProperties.GlobalProperties.Instance.VesselStatisticsDraft.InMeters;
                    vDraftTitle = vDraftTitle + meterUnit + ")";
                    vSafeDepthTemp = SetupProperties.GlobalProperties.Instance.ChartingSafetyContour.InMeters;
                    vSafeDepthTitle = vSafeDepthTitle + meterUnit + ")";
                    break;
                }
                case DepthUnits.Feet:
                default:
                {
                    string feetUnit = LT.Get("Feet");
                    chDeepContourTemp = SetupProperties.GlobalProperties.Instance.ChartingDeepContour.InFeet;
                    chDeepContourTitle = chDeepContourTitle + feetUnit + ")";
                    snrTransducerDepthTemp = SetupProperties.GlobalProperties.Instance.SounderKeelOffset.InFeet;
                    snrTransducerDepthTitle = snrTransducerDepthTitle + feetUnit + ")";
                    vDraftTemp = SetupProperties.GlobalProperties.Instance.VesselStatisticsDraft.InFeet;
                    vDraftTitle = vDraftTitle + feetUnit + ")";
                    vSafeDepthTemp = SetupProperties.GlobalProperties.Instance.ChartingSafetyContour.InFeet;
                    vSafeDepthTitle = vSafeDepthTitle + feetUnit + ")";
                    break;
                }
            }
            // All four depth values are shown with two decimals in the translation number format,
            // so 1.5 fathoms becomes "1.50".
            chDeepContourValue = chDeepContourTemp.ToString("0.00", LT.NumberFmt);
            snrTransducerDepthValue = snrTransducerDepthTemp.ToString("0.00", LT.NumberFmt);
            vDraftValue = vDraftTemp.ToString("0.00", LT.NumberFmt);
            vSafeDepthValue = vSafeDepthTemp.ToString("0.00", LT.NumberFmt);
            if (unitsDepth != null)
            {
                unitsDepth.Content = LT.Get(newUnits);
            }
            if (chDeepContour != null)
            {
                chDeepContour.Content = chDeepContourValue;
                chDeepContour.Title = chDeepContourTitle;
            }
            if (snrTransducerDepth != null)
            {
                snrTransducerDepth.Content = snrTransducerDepthValue;
                snrTransducerDepth.Title = snrTransducerDepthTitle;
            }
            if (vDraft != null)
            {
                vDraft.Content = vDraftValue;
                vDraft.Title = vDraftTitle;
            }
            if (vSafeDepth != null)
            {
                vSafeDepth.Content = vSafeDepthValue;
                vSafeDepth.Title = vSafeDepthTitle;
            }

        }

        /// <summary>
        /// Rewrites the cross-track distance and radar antenna height boxes and the small-distance
        /// unit list box. Any value other than Meters or Yards is treated as feet.
        /// </summary>
        private void UpdateForSmallDistanceUnitsChange(DistanceUnitsSmall newUnits)
        {
            NavNumericBox tracksCrossTract = (NavNumericBox)this.GetControl("TracksCrossTrackDistance");
            NavNumericBox radarAntennaHeight = (NavNumericBox)this.GetControl("RadarAntennaHeight");
            NavListBox unitsSmDist = (NavListBox)this.GetControl("UnitsDistanceSmall");

            // This title ends with a space rather than " (", because each case appends the full
            // parenthesised range and unit, giving for example "... track point (0-1000 Meters)".
            string tracksCrossTractTitle = LT.Get("Cross track distance to create track point") + " ";
            string tracksCrossTractValue;
            string radarAntennaHeightTitle = LT.Get("Radar Antenna Height") + " (";
            string radarAntennaHeightValue;
            double tracksCrossTractTemp;
            double radarAntennaHeightTemp;

            switch (newUnits)
            {
                case DistanceUnitsSmall.Meters:
                {
                    tracksCrossTractTemp = SetupProperties.GlobalProperties.Instance.TracksCrossTrack.InMeters;
                    tracksCrossTractTitle += "(0-1000 " + LT.Get("Meters") + ")";
                    radarAntennaHeightTemp = SetupProperties.GlobalProperties.Instance.RadarAntennaHeight.InMeters;
                    radarAntennaHeightTitle = radarAntennaHeightTitle + LT.Get("Meters") + ")";
                    break;
                }
                case DistanceUnitsSmall.Yards:
                {
                    tracksCrossTractTemp = SetupProperties.GlobalProperties.Instance.TracksCrossTrack.InYards;
                    tracksCrossTractTitle += "(0-1000 " + LT.Get("Yards") + ")";
                    radarAntennaHeightTemp = SetupProperties.GlobalProperties.Instance.RadarAntennaHeight.InYards;
                    radarAntennaHeightTitle = radarAntennaHeightTitle + LT.Get("Yards") + ")";
                    break;
                }
                case DistanceUnitsSmall.Feet:
                default:
                {
                    tracksCrossTractTemp = SetupProperties.GlobalProperties.Instance.TracksCrossTrack.InFeet;
                    // Feet get a wider stated range, 0-3000, where meters and yards use 0-1000.
                    // Only the title changes here; no limit is set on the control.
                    tracksCrossTractTitle += "(0-3000 " + LT.Get("Feet") + ")";
                    radarAntennaHeightTemp = SetupProperties.GlobalProperties.Instance.RadarAntennaHeight.InFeet;
                    radarAntennaHeightTitle = radarAntennaHeightTitle + LT.Get("Feet") + ")";
                    break;
                }
            }
            // Both small-distance values are shown with two decimals in the translation number
            // format.
            tracksCrossTractValue = tracksCrossTractTemp.ToString("0.00", LT.NumberFmt);
			radarAntennaHeightValue = radarAntennaHeightTemp.ToString("0.00", LT.NumberFmt);

            if (unitsSmDist != null)
            {
                unitsSmDist.Content = LT.Get(newUnits);
            }
            if (tracksCrossTract != null)
            {
                tracksCrossTract.Content = tracksCrossTractValue;
                tracksCrossTract.Title = tracksCrossTractTitle;
            }
            if (radarAntennaHeight != null)
            {
                radarAntennaHeight.Content = radarAntennaHeightValue;
                radarAntennaHeight.Title = radarAntennaHeightTitle;
            }
        }


        /// <summary>
        /// Updates the temperature unit list box and the sounder temperature offset box. The stored
        /// offset is used as Celsius degrees, and for any unit other than Fahrenheit it is shown as
        /// stored.
        /// </summary>
        private void UpdateForTemperatureUnitsChanged(TemperatureUnits newUnits)
        {
            NavListBox unitsTemp = (NavListBox)this.GetControl("UnitsTemperature");
            if (unitsTemp != null)
            {
                unitsTemp.Content = LT.Get(newUnits);
            }

            double newTemp = SetupProperties.GlobalProperties.Instance.SounderWaterTemperatureOffset;
            // Only the 1.8 scale factor is applied, because the value is an offset between
            // temperatures and not an absolute reading, so the +32 shift does not apply. A stored
            // offset of 2.5 is shown as 4.5, and -1.5 is shown as -2.7.
            if (newUnits == TemperatureUnits.Fahrenheit)
            {
                newTemp *= 1.8;
            }
            // The "#0.0" format always keeps one digit before and one after the decimal point, so
            // 0.04 is shown as "0.0".
            string newTempStr = string.Format(LT.NumberFmt, "{0:#0.0}", newTemp);
            NavNumericBox tempControl = (NavNumericBox)this.GetControl("SounderTemperatureOffset");
            if (tempControl != null)
            {
                tempControl.Content = newTempStr;
            }

        }

        /// <summary>
        /// Shows the position format as text. Any format other than DecimalDegrees is shown as
        /// "Degrees/Minutes".
        /// </summary>
        private void UpdateForPositionFormatChanged(PositionFormat newFormat)
        {
            NavListBox posFormat = (NavListBox)this.GetControl("NavigationPositionFormat");
            if (newFormat == PositionFormat.DecimalDegrees)
            {
                posFormat.Content = LT.Get("Decimal Degrees");
            }
            else
            {
                posFormat.Content = LT.Get("Degrees/Minutes");
            }
        }

        #endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = Color.Black;
			this.Name = "SystemSetupDialog";
			this.Text = "SystemSetupDialog";
			this.LocationChanged+=new EventHandler(SystemSetupDialog_LocationChanged);
		}
		#endregion

		/// <summary>
		/// Sizes and places the back panel, tree and scroll bar inside the available region. The
		/// scroll bar is laid out only when a mouse is connected.
		/// </summary>
		protected override void DialogRegionChanged()
		{
            bool showScroll = AppSettingsHelper.IsMouseConnected;
			// The scroll button dimension is also the width of the scroll bar, and it is
			// subtracted from the panel width when the scroll bar is shown.
			int buttonDimension = base._currentTheme.GetDimension(ThemeDimension.ScrollButtonDimension);
			int scrollSpacing = showScroll ? _currentTheme.GetDimension(ThemeDimension.DialogScrollSpacing) : 0;
			// Example: a 400-pixel panel with 10 pixels of spacing and a 40-pixel scroll button
			// leaves 350 pixels. Without a mouse the spacing is 0 and nothing is subtracted, so
			// the width stays 400.
			int buttonWidth = _backPanel.Width - scrollSpacing;
            if(showScroll)
            {
                buttonWidth -= buttonDimension;
            }

			// Integer division truncates, so a 480-pixel region split into 8 rows gives 60-pixel
			// branches. Any remainder pixels are left unused.
			_branchHeight = _availableRegion.Height / NUM_VISIBLE_ROWS;

			_backPanel.Location = new Point(0, 0);
			// Only the width changes; the panel keeps its current height. The tree is then made
			// the same size as the panel.
			_backPanel.Size = new Size(buttonWidth, _backPanel.Height);
			_tree.Location = new Point(0, 0);
			_tree.Size = _backPanel.Size;

			// Leaves use the same size as branches, and the tree is told how tall its visible
			// window is so it can decide what fits.
			_tree.BranchSize = new Size(_tree.Width, _branchHeight);
			_tree.LeafSize = _tree.BranchSize;
			_tree.VisibleWindowHeight = _availableRegion.Height;
			// The indent is one twentieth of the panel width after resizing, so a 350-pixel panel
			// gives an indent of 17 pixels.
			_tree.LeafOffset = new Size(_backPanel.Width / 20, 0);
			// This runs after every size above is assigned, so branches are placed with the new
			// values. The dialog height is then set from the number of items the tree can show.
			_tree.SetBranchSizesAndLocations();
			this.SetHeight(_tree.GetNumItemsVisible());

            if (showScroll)
            {
                // The scroll bar sits to the right of the panel, separated by the spacing gap, and
                // spans the full region height.
                _scroll.Location = new Point(_backPanel.Right + scrollSpacing, 0);
                _scroll.Size = new Size(buttonDimension, _availableRegion.Height);
            }

		}



        #region setup object event handler methods

        /// <summary>
        /// Each of these handlers refreshes its cached unit info from fmt before updating the
        /// controls, so later code reading the cache sees the new unit.
        /// </summary>
        [EventHandler(typeof(UnitsDistanceSmallChangedEventArgs))]
        private void OnDistanceSmallUnitsChanged(DistanceUnitsSmall newUnits)
        {
            cInfoSmallDistance = fmt.GetUnitInfo("DistanceSmall");
            UpdateForSmallDistanceUnitsChange(newUnits);
        }

        [EventHandler(typeof(UnitsDistanceLargeChangedEventArgs))]
        private void OnDistanceLargeUnitsChanged(DistanceUnitsLarge newUnits)
        {
            cInfoLargeDistance = fmt.GetUnitInfo("DistanceLarge");
            UpdateForDistanceLargeUnitsChanged(newUnits);
        }

        /// <summary>
        /// cInfoSpeed must be current, because OnSimulateSpeedChanged selects its conversion from
        /// cInfoSpeed.CurrentDisplayUnit.
        /// </summary>
        [EventHandler(typeof(UnitsSpeedChangedEventArgs))]
        private void OnSpeedUnitsChanged(SpeedUnits newUnits)
        {
            cInfoSpeed = fmt.GetUnitInfo("Speed");
            UpdateForSpeedUnitsChange(newUnits);
        }

        [EventHandler(typeof(UnitsDepthChangedEventArgs))]
        private void OnDepthUnitsChanged(DepthUnits newDepthUnits)
        {
            cInfoDepth = fmt.GetUnitInfo("Depth");
            UpdateForDepthUnitsChanged(newDepthUnits);
        }

        [EventHandler(typeof(UnitsTemperatureChangedEventArgs))]
        private void OnTemperatureUnitsChanged(TemperatureUnits newTempUnits)
        {
            cInfoTemperature = fmt.GetUnitInfo("Temperature");
            UpdateForTemperatureUnitsChanged(newTempUnits);
        }

        /// <summary>
        /// Liquid volume, pressure and simulate mode have no dependent numeric fields here. Only
        /// their list box text is translated.
        /// </summary>
        [EventHandler(typeof(UnitsLiquidVolumeChangedEventArgs))]
        private void OnLiquidVolumeUnitsChanged(LiquidVolumeUnits newUnits)
        {
            NavListBox unitsLiquid = (NavListBox)this.GetControl("UnitsLiquidVolume");
            if (unitsLiquid != null)
            {
                unitsLiquid.Content = LT.Get(newUnits);
            }
        }

        [EventHandler(typeof(UnitsPressureChangedEventArgs))]
        private void OnPressureUnitsChanged(PressureUnits newUnits)
        {
            NavListBox unitsPressure = (NavListBox)this.GetControl("UnitsPressure");
            if (unitsPressure != null)
            {
                unitsPressure.Content = LT.Get(newUnits);
            }
        }

        [EventHandler(typeof(SimulateModeChangedEventArgs))]
        private void OnSimulateModeChanged(SimulateModeEnum newMode)
        {
            NavListBox simModeBox = (NavListBox)this.GetControl("SimulateMode");
            if (simModeBox != null)
            {
                simModeBox.Content = LT.Get(newMode);
            }
        }

        /// <summary>
        /// Converts the new simulation speed into the unit named by the cached speed info. If that
        /// name is not "KPH", "MPH" or "Knots", speedValue stays 0 and "0.00" is shown.
        /// </summary>
        [EventHandler(typeof(SimulateSpeedChangedEventArgs))]
        private void OnSimulateSpeedChanged(Torrimex.Navsuite.Geo.Speed newSpeed)
        {
            NavTextBox simSpeedBox = (NavTextBox)this.GetControl("SimulateSpeed");
            if (simSpeedBox != null)
            {
                double speedValue = 0;
                switch (cInfoSpeed.CurrentDisplayUnit)
                {
                    case "KPH":
                        speedValue = newSpeed.InKPH;
                        break;
                    case "MPH":
                        speedValue = newSpeed.InMilePerHour;
                        break;
                    case "Knots":
                        speedValue = newSpeed.InKnots;
                        break;
                }
                simSpeedBox.Content = speedValue.ToString("0.00", LT.NumberFmt);
            }

        }

        /// <summary>
        /// Any bearing mode other than Magnetic is shown as "True".
        /// </summary>
        [EventHandler(typeof(PositionBearingModeChangedEventArgs))]
        private void OnPositionBearingModeChanged(BearingMode newBearingMode)
        {
            NavListBox posBearingMode = (NavListBox)this.GetControl("BearingMode");
            if (posBearingMode != null)
            {
                if (newBearingMode == BearingMode.Magnetic)
                {
                    posBearingMode.Content = LT.Get("Magnetic");
                }
                else
                {
                    posBearingMode.Content = LT.Get("True");
                }
            }
        }



        /// <summary>
        /// Maps four bearing modes to translation keys, with Bearing using the longer key "Bearing
        /// Mode". For any other value keystr stays null and the list box keeps its previous text.
        /// </summary>
        [EventHandler(typeof(PositionAutopilotModeChangedEventArgs))]
        private void OnPositionAutopilotModeChanged(BearingMode newBearingMode)
        {
            NavListBox posBearingMode = (NavListBox)this.GetControl("AutopilotMode");
            if (posBearingMode != null)
            {
                string keystr = null;
                switch (newBearingMode)
                {
                    case BearingMode.True:
                        keystr = "True";
                        break;
                    case BearingMode.Magnetic:
                        keystr = "Magnetic";
                        break;
                    case BearingMode.Auto:
                        keystr = "Auto";
                        break;
                    case BearingMode.Bearing:
                        keystr = "Bearing Mode";
                        break;
                }

                if (keystr != null)
                {
                    posBearingMode.Content = LT.Get(keystr);
                }
            }
        }

        /// <summary>
        /// As with the bearing mode, only Magnetic is shown as "Magnetic"; every other priority is
        /// shown as "True".
        /// </summary>
        [EventHandler(typeof(InstallationHeadingPriorityChangedEventArgs))]
        private void OnHeadingPriorityChanged(Torrimex.Navsuite.Common.BearingMode newHeadingPriority)
        {
            NavListBox headingPriority = (NavListBox)this.GetControl("InstallationHeadingPriority");
            if (headingPriority != null)
            {
                if (newHeadingPriority == BearingMode.Magnetic)
                {
                    headingPriority.Content = LT.Get("Magnetic");
                }
                else
                {
                    headingPriority.Content = LT.Get("True");
                }
            }
        }

        /// <summary>
        /// Only VariationSource.Auto is shown as "Automatic"; every other source is shown as
        /// "Manual".
        /// </summary>
        [EventHandler(typeof(PositionVariationSourceChangedEventArgs))]
        private void OnPositionVariationSourceChanged(VariationSource newSource)
        {
            NavListBox posSource = (NavListBox)this.GetControl("VariationSource");
            if (posSource != null)
            {
                if (newSource == VariationSource.Auto)
                {
                    posSource.Content = LT.Get("Automatic");
                }
                else
                {
                    posSource.Content = LT.Get("Manual");
                }
            }
        }

        /// <summary>
        /// The variation angle is shown in degrees with one decimal, so 3.25 degrees becomes "3.3"
        /// if it rounds up.
        /// </summary>
        [EventHandler(typeof(PositionManualVariationChangedEventArgs))]
        private void OnPositionManualVariationChanged(Angle newAngle)
        {
            NavNumericBox posAngle = (NavNumericBox)this.GetControl("ManualVariation");
            if (posAngle != null)
            {
                posAngle.Content = newAngle.InDeg.ToString("0.0", LT.NumberFmt);
            }
        }

        /// <summary>
        /// The predictor length is shown as a plain integer using the default culture.
        /// </summary>
        [EventHandler(typeof(NavigationPredictorLengthChangedEventArgs))]
        private void OnNavigationPredictorLengthChanged(int newLength)
        {
            NavNumericBox predictorLength = (NavNumericBox)this.GetControl("NavigationPredictorLength");
            if (predictorLength != null)
            {
                predictorLength.Content = newLength.ToString();
            }
        }

        #endregion

        /// <summary>
        /// Passes the dialog's screen location to the tree so its visible window follows the dialog
        /// when it moves.
        /// </summary>
        private void SystemSetupDialog_LocationChanged(object sender, EventArgs e)
		{
			// The handler is attached in InitializeComponent, so it can run before _tree has been
			// assigned. The guard skips the update in that case.
			if(_tree == null)
				return;

			_tree.VisibleWindowLocation = Location;
        }
	}
}
