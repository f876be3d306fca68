namespace Torrimex.Navsuite.Applications.Dialog{
	using System;
	using System.Drawing;

	using Torrimex.Toolkit.LanguageTranslation;

	using Torrimex.Navsuite.Common;
	using Torrimex.Navsuite.Common.UI;
	using Torrimex.Navsuite.Common.UnitConversion;
	using Torrimex.Navsuite.Geo;

	using Torrimex.Navsuite.EventMediatorInterface;
	using Torrimex.Navsuite.EventMediatorPublishableEvents;
	using Torrimex.Navsuite.SharedUI;


    /// <summary>
	/// The system setup dialog.
	/// </summary>
	public partial class SystemSetupDialog : NavDialog
	{
		/// <summary>
		/// Event handler for navigation look ahead distance changes.  Used to have the value of the navigation look ahead distance stay the same between full restarts.
		/// </summary>
		/// <param name="newLength">The new look ahead distance.</param>
    	[EventHandler(typeof(NavigationLookAheadDistanceChangedEventArgs))]
		private void OnNavigationLookAheadDistanceChanged(int newLength)
		{
			// GetControl returns null when the setup page does not hold this control, and the
			// handler then does nothing. The direct cast throws InvalidCastException if a control
			// of another type is registered under this name.
			NavNumericBox box = (NavNumericBox) GetControl("NavigationLookAheadDistance");
			if (box != null)
			{
				// Integers use the default ToString here, with no translation number format
				// applied.
				box.Content = newLength.ToString();
			}
		}

		/// <summary>
		/// Event handler for navigation angle delay changes.  Used to have the value of the navigation angle delay stay the same between full restarts.
		/// </summary>
		/// <param name="newAngle">The new navigation angle delay.</param>
    	[EventHandler(typeof(NavigationAngleDelayChangedEventArgs))]
		private void OnNavigationAngleDelayChanged(Angle newAngle)
		{
			NavNumericBox box = (NavNumericBox) GetControl("NavigationAngleDelay");
			if (box != null)
			{
				// Degrees are rounded to whole numbers, so 12.6° shows as "13".
				box.Content = newAngle.InDeg.ToString("0");
			}
		}

		/// <summary>
		/// Event handler for the navigator waypoint arrival distance.  Used to have the value of the navigation waypoint arrival distance stay the same between full restarts.
		/// </summary>
		/// <param name="newDistance">The new navigation waypoint arrival distance.</param>
    	[EventHandler(typeof(NavigationWaypointArrivalDistanceChangedEventArgs))]
		private void OnNavigationWaypointArrivalDistanceChanged(Distance newDistance)
		{
			NavNumericBox box = (NavNumericBox) GetControl("NavigationWaypointArrival");
			if (box != null)
			{
				double dblValue = 0;
				// An unrecognised display unit leaves dblValue at 0, so the box shows "0.00"
				// rather than keeping its old text.
				switch (cInfoLargeDistance.CurrentDisplayUnit)
				{
					case "Kilometers":
						dblValue = newDistance.InKM;
						break;
					
					case "Miles":
						dblValue = newDistance.InSM;
						break;

					case "NauticalMiles":
						dblValue = newDistance.InNM;
						break;

				}

				// Two decimals in the translation number format; for example, 1.5 km in kilometre
				// units shows as "1.50", using the locale's decimal separator.
				box.Content = dblValue.ToString("0.00", LT.NumberFmt);
			}
		}

		/// <summary>
		/// Event handler for when keep navigating at the end of a route is changed.  Used to have the value of the navigation keep navigating at the end of a route stay the same between full restarts.
		/// </summary>
		/// <param name="newRoute">The new navigation end of route (keep navigating).</param>
    	[EventHandler(typeof(NavigationKeepNavigatingAtEndOfRouteChangedEventArgs))]
		private void OnNavigateKeepNavigatingAtEndOfRouteChanged(AtEndOfRoute newRoute)
		{
			NavListBox box = (NavListBox) GetControl("NavigationEndOfRoute");
			if (box != null)
			{
					// Every value other than KeepNavigating is shown as "Stop Navigating".
					box.Content = (newRoute == AtEndOfRoute.KeepNavigating) ? LT.Get("Keep Navigating") : LT.Get("Stop Navigating");
			}
		}

		/// <summary>
		/// Event handler for when the center circle to update the chart continuously changes.  Used to have the value of the centre circle to update the chart stay the same between full restarts.
		/// </summary>
		/// <param name="newCircle">The new navigation center circle.</param>
    	[EventHandler(typeof(NavigationCenterCircleToUpdateChangedEventArgs))]
		private void OnNavigateCentreCircleUpdateChart(int newCircle)
		{
			NavNumericBox box = (NavNumericBox) GetControl("NavigationCentreCircle");
			if (box != null)
			{
				box.Content = newCircle.ToString();
			}
		}

		/// <summary>
		/// Event handler for the changing of the phantom loran feature state.  This updates the setting page in response.
		/// </summary>
		/// <param name="newState">The new phantom Loran state.</param>
    	[EventHandler(typeof(NavigationPhantomLoranChangedEventArgs))]
		private void OnNavigationPhantomLoranChangedEvent(bool newState)
		{
			NavCheckBox box = (NavCheckBox) GetControl("NavigationPhantomLoran");
			if (box != null)
			{
				box.Checked = newState;
			}
		}

		/// <summary>
		/// Event handler for the changing of the position format setting.  This updates the setting page in response.
		/// </summary>
		/// <param name="newPositionFormat">The new position format.</param>
    	[EventHandler(typeof(NavigationPositionFormatChangedEventArgs))]
		private void OnPositionFormatChanged(PositionFormat newPositionFormat)
		{
			UpdateForPositionFormatChanged(newPositionFormat);
		}

		/// <summary>
		/// Event handler for the changing of the default event mark icon on the chart setting page.  This updates the setting page in response.
		/// </summary>
		/// <param name="iconDescriptor">The icon descriptor of the new default event mark icon.</param>
    	[EventHandler(typeof(ChartingDefaultEventMarkIconChangedEventArgs))]
		private void OnChartingDefaultEventMarkIconChaged(IconDescriptor iconDescriptor)
		{
			NavImageSelectBox box = (NavImageSelectBox) GetControl("ChartingDefaultEventIcon");
			if (box != null)
			{
				// The colour is resolved first because the icon image is built from both the icon
				// ID and that colour. Content keeps the icon ID, which is the value the box
				// selects by.
				Color color = UserObjectResources.Instance(0).GetColor(iconDescriptor.ColorID);
				box.ImageIcon = ChartIcons.Instance.Get(iconDescriptor.IconID, color);
				box.Content = iconDescriptor.IconID;
			}
		}
		
		/// <summary>
		/// Event handler for the changing of the default way point icon on the chart setting page.  This updates the setting page in response.
		/// </summary>
		/// <param name="iconDescriptor">The icon descriptor of the new default way point icon.</param>
    	[EventHandler(typeof(ChartingDefaultWaypointIconChangedEventArgs))]
		private void OnChartingDefaultWaypointIconChanged(IconDescriptor iconDescriptor)
		{
			NavImageSelectBox box = (NavImageSelectBox) GetControl("ChartingDefaultWaypointIcon");
			if (box != null)
			{
				Color color = UserObjectResources.Instance(0).GetColor(iconDescriptor.ColorID);
				box.ImageIcon = ChartIcons.Instance.Get(iconDescriptor.IconID, color);
				box.Content = iconDescriptor.IconID;
			}
		}
		
		/// <summary>
		/// Event handler for the sound warning being activated or deactivated.  This also updates the setting page in response.
		/// </summary>
		/// <param name="newState">The new value for the sound warning, activated = true, deactivated = false.</param>
    	[EventHandler(typeof(ChartingSoundWarningChangedEventArgs))]
		private void OnChartingSoundWarningChanged(bool newState)
		{
			NavCheckBox box = (NavCheckBox) GetControl("ChartingSoundAlarm");
			if (box != null)
			{
				box.Checked = newState;
			}
		}

		/// <summary>
		/// Event handler for the highlight danger feature being activated or deactivated.  This also updates the setting page in response.
		/// </summary>
		/// <param name="newState">The new value for the highlight danger feature, activated = true, deactivated = false.</param>
    	[EventHandler(typeof(ChartingHighlightDangerChangedEventArgs))]
		private void OnChartingHighlightDangerChanged(bool newState)
		{
			NavCheckBox box = (NavCheckBox) GetControl("ChartingHighlightDanger");
			if (box != null)
			{
				box.Checked = newState;
			}
		}

		/// <summary>
		/// Event handler for the guard zone angle being changed.  This updates the setting page in response.
		/// </summary>
		/// <param name="newAngle">The new value of the guard zone angle (degrees).</param>
    	[EventHandler(typeof(ChartingGuardZoneAngleChangedEventArgs))]
		private void OnChartingGaurdZoneAngleChanged(int newAngle)
		{
			NavListBox box = (NavListBox) GetControl("ChartingGaurdZoneAngle");
			if (box != null)
			{
				box.Content = newAngle.ToString();
			}
		}

		/// <summary>
		/// Event handler for the prediction time of the guard zone changing.  This updates the setting page in response.
		/// </summary>
		/// <param name="newTime">The new value for the guard zone prediction time (seconds).</param>
    	[EventHandler(typeof(ChartingGuardZonePredictionTimeChangedEventArgs))]
		private void OnChartingGaurdZonePredictionTimeChanged(int newTime)
		{
			NavNumericBox box = (NavNumericBox) GetControl("ChartingPredictionTime");
			if (box != null)
			{
				box.Content = newTime.ToString();
			}
		}

		/// <summary>
		/// Event handler for the deep contour depth changing.  This updates the setting page in response.
		/// </summary>
		/// <param name="newDepth">The new value for the deep contour depth.</param>
    	[EventHandler(typeof(ChartingDeepContourChangedEventArgs))]
		private void OnChartingDeepContourChanged(Depth newDepth)
		{
			NavNumericBox box = (NavNumericBox) GetControl("ChartingDeepContour");
			if (box != null)
			{
				double dblValue = 0;
				// An unrecognised depth unit leaves dblValue at 0, and the box shows "0.00".
				switch (cInfoDepth.CurrentDisplayUnit)
				{
					case "Feet":
						dblValue = newDepth.InFeet;
						break;

					case "Meters":
						dblValue = newDepth.InMeters;
						break;
				
					case "Fathoms":
						dblValue = newDepth.InFathoms;
						break;
				}

				box.Content = dblValue.ToString("0.00", LT.NumberFmt);
			}
		}

		/// <summary>
		/// Event handler for the tracks feature being recorded or not.  This also updates the setting page in response.
		/// </summary>
		/// <param name="newState">The new value for recording tracks, on = true, off = false.</param>
		[EventHandler(typeof(TracksRecordVesselTracksChangedEventArgs))]
		private void OnTracksRecordVesselTracksChanged(bool newState)
		{
			NavCheckBox box = (NavCheckBox) GetControl("TracksRecordVesselTracks");
			if (box != null)
			{
				// This is the only check box here set through CheckedNoEvent rather than Checked,
				// so a change to Checked also changes which setter runs.
				box.CheckedNoEvent = newState;
			}
		}

		/// <summary>
		/// Event handler for the distance between a vessels path and a track.  This updates the setting page in response.
		/// </summary>
		/// <param name="newDistance">The new distance between a vessels path and a track.</param>
    	[EventHandler(typeof(TracksCrossTrackChangedEventArgs))]
		private void OnTracksCrossTrackDistanceChanged(Distance newDistance)
		{
			NavNumericBox box = (NavNumericBox) GetControl("TracksCrossTrackDistance");
			if (box != null)
			{
				// Unlike the large-distance handlers, an unrecognised unit leaves the box text
				// unchanged. Values are rounded to whole units, so 12.6 m shows as "13".
				switch (cInfoSmallDistance.CurrentDisplayUnit)
				{
                	case "Meters":
						box.Content = newDistance.InMeters.ToString("0");
						break;
					
					case "Yards":
						box.Content = newDistance.InYards.ToString("0");
						break;

					case "Feet":
						box.Content = newDistance.InFeet.ToString("0");
						break;

					default:
						break;
				}
			}
		}

		/// <summary>
		/// Event handler for the distance between track points.  This updates the setting page in response.
		/// </summary>
		/// <param name="newDistance">The new value for the distance between track points.</param>
    	[EventHandler(typeof(TracksDistanceToCreateChangedEventArgs))]
		private void OnTracksDistanceToCreateChanged(Distance newDistance)
		{
			NavNumericBox box = (NavNumericBox) GetControl("TracksDistanceTrackPoint");
			if (box != null)
			{
				double dblValue = 0;
				switch (cInfoLargeDistance.CurrentDisplayUnit)
				{
					case "Kilometers":
						dblValue = newDistance.InKM;
						break;
					
					case "Miles":
						dblValue = newDistance.InSM;
						break;

					case "NauticalMiles":
						dblValue = newDistance.InNM;
						break;

				}

				box.Content = dblValue.ToString("0.00", LT.NumberFmt);
			}
		}

		/// <summary>
		/// Event handler for the maximum number of track points.  This alters the value in the setting page in response.
		/// </summary>
		/// <param name="newPoints">The new maximum number of track points.</param>
    	[EventHandler(typeof(TracksMaxTrackPointsChangedEventArgs))]
		private void OnTracksMaxTrackPointsChanged(int newPoints)
		{
			NavNumericBox box = (NavNumericBox) GetControl("TracksMaxTrackPoints");
			if (box != null)
			{
				box.Content = newPoints.ToString();
			}
		}

		/// <summary>
		/// Event handler for the antenna height of the radar.  This also updates the setting page in response.
		/// </summary>
		/// <param name="newDistance">The new value for the antenna height of the radar.</param>
    	[EventHandler(typeof(RadarAntennaHeightChangedEventArgs))]
		private void OnRadarAntennaHeightChanged(Torrimex.Navsuite.Geo.Distance newDistance)
		{
			NavNumericBox box = (NavNumericBox) GetControl("RadarAntennaHeight");
			if (box != null)
			{
				double dblValue = 0;
				switch (cInfoSmallDistance.CurrentDisplayUnit)
				{
					case "Feet":
						dblValue = newDistance.InFeet;
						break;
					
					case "Meters":
						dblValue = newDistance.InMeters;
						break;

					case "Yards":
						dblValue = newDistance.InYards;
						break;

				}

				box.Content = dblValue.ToString("0.00", LT.NumberFmt);
			}
		}

		/// <summary>
		/// Event handler for the range offset of the radar.  This also updates the setting page in response.
		/// </summary>
		/// <param name="newRangeOffset">The new value for the range offset of the radar.</param>
		[EventHandler(typeof(RadarRangeOffsetChangedEventArgs))]
		private void OnRadarRangeOffsetChanged(int newRangeOffset)
		{
			NavTextBox box = (NavTextBox) GetControl("RadarRangeOffset");
			if (box != null)
			{
				// The int is written with two decimals, so an offset of 5 shows as "5.00".
				box.Content = newRangeOffset.ToString("0.00", LT.NumberFmt);
			}
		}

		/// <summary>
		/// Event handler for the radar open array parking angle changes.  This also updates the setting page in response.
		/// </summary>
		/// <param name="newAngle">The new value for the radar open array parking angle.</param>
    	[EventHandler(typeof(RadarOpenArrayParkingAngleChangedEventArgs))]
		private void OnRadarParkingAngleChanged(Angle newAngle)
		{
			NavNumericBox box = (NavNumericBox) GetControl("RadarParkingAngle");
			if (box != null)
			{
				box.Content = newAngle.InDeg.ToString("0");
			}
		}

		/// <summary>
		/// Event handler for the radar power on action changes.  This also updates the setting page in response.
		/// </summary>
		/// <param name="newAction">The new value for the radar power on action.</param>
    	[EventHandler(typeof(RadarPowerOnActionChangedEventArgs))]
		private void OnRadarPowerOnActionChanged(PowerOnAction newAction)
		{
			NavListBox box = (NavListBox) GetControl("RadarPowerOnAction");
			if (box != null)
			{	
				// Every value other than RemainOff is shown as "StandBy".
				box.Content = (newAction == PowerOnAction.RemainOff) ? LT.Get("Remain Off") : LT.Get("StandBy");
			}
		}

		/// <summary>
		/// Event handler for the sounder transducer depth.  This also updates the setting page in response.
		/// </summary>
		/// <param name="newDepth">The new value for the sounder transducer depth.</param>
    	[EventHandler(typeof(SounderKeelOffsetChangedEventArgs))]
		private void OnSounderTransducerDepthChanged(Depth newDepth)
		{
			NavNumericBox box = (NavNumericBox) GetControl("SounderTransducerDepth");
			if (box != null)
			{
				double dblValue = 0;
				switch (cInfoDepth.CurrentDisplayUnit)
				{
					case "Feet":
						dblValue = newDepth.InFeet;
						break;
					
					case "Meters":
						dblValue = newDepth.InMeters;
						break;

					case "Fathoms":
						dblValue = newDepth.InFathoms;
						break;

				}

				box.Content = dblValue.ToString("0.00", LT.NumberFmt);
			}
		}

		/// <summary>
		/// Event handler for the water temperature offset.  This also updates the setting page in response.
		/// </summary>
		/// <param name="newTemperature">The new water temperature offset setting in celsius.</param>
    	[EventHandler(typeof(SounderWaterTemperatureOffsetChangedEventArgs))]
		private void OnSounderTemperatureOffsetChanged(double newTemperature)
		{	
			NavNumericBox box = (NavNumericBox) GetControl("SounderTemperatureOffset");
			if (box != null)
			{
				double dblValue = newTemperature;
				if (cInfoTemperature.CurrentDisplayUnit == "DegF")
				{
					// The value is an offset, a temperature difference, so it is scaled by 1.8
					// with no +32 term; an offset of 2 °C shows as 3.6 °F, and a value of 0 stays
					// 0.
					dblValue *= 1.8;
				}

				box.Content = dblValue.ToString("0.0", LT.NumberFmt);
			}
		}

		/// <summary>
		/// Event handler for the sounder temperature averaging delay.  This also updates the setting page in response.
		/// </summary>
		/// <param name="newTemp">The new water temperature delay setting in number of cycles.</param>
    	[EventHandler(typeof(SounderWaterTemperatureFilterChangedEventArgs))]
		private void OnSounderTemperatureAveragingChanged(double newTemp)
		{
			NavNumericBox box = (NavNumericBox) GetControl("SounderTemperatureAveraging");
			if (box != null)
			{
				// No format string is given, so the number keeps as many decimals as it needs
				// rather than a fixed count like the other boxes.
				box.Content = newTemp.ToString(LT.NumberFmt);
			}
		}

		/// <summary>
		/// Event handler for the sounder speed offset.  This also updates the setting page in response.
		/// </summary>
		/// <param name="newSpeed">The new speed offset setting.</param>
    	[EventHandler(typeof(SounderSpeedOffsetChangedEventArgs))]
		private void OnSounderSpeedOffsetChanged(Speed newSpeed)
		{
			NavNumericBox box = (NavNumericBox) GetControl("SounderSpeedOffset");
			if (box != null)
			{
				double dblValue = 0;
				// An unrecognised speed unit leaves dblValue at 0, and the box shows "0.00".
				switch (cInfoSpeed.CurrentDisplayUnit)
				{
					case "KPH":
						dblValue = newSpeed.InKPH;
						break;
					case "MPH":
						dblValue = newSpeed.InMilePerHour;
						break;
					case "Knots":
						dblValue = newSpeed.InKnots;
						break;

				}

				box.Content = dblValue.ToString("0.00", LT.NumberFmt);
			}
		}

		/// <summary>
		/// Event handler for the sounder speed filter.  This also updates the setting page in response.
		/// </summary>
		/// <param name="newSpeed">The new speed filter setting.</param>
    	[EventHandler(typeof(SounderSpeedFilterChangedEventArgs))]
		private void OnSounderSpeedFilterChanged(Speed newSpeed)
		{
			NavNumericBox box = (NavNumericBox) GetControl("SounderSpeedFilter");
			if (box != null)
			{
				double dblValue = 0;
				switch (cInfoSpeed.CurrentDisplayUnit)
				{
					case "KPH":
						dblValue = newSpeed.InKPH;
						break;
					case "MPH":
						dblValue = newSpeed.InMilePerHour;
						break;
					case "Knots":
						dblValue = newSpeed.InKnots;
						break;
				}

				box.Content = dblValue.ToString("0.00", LT.NumberFmt);
			}
		}

		/// <summary>
		/// Event handler for the entertainment record music bitrate change.  This also updates the setting page in response.
		/// </summary>
		/// <param name="newBitRate">The new recording bit rate.</param>
    	[EventHandler(typeof(EntertainmentWMABitrateChangedEventArgs))]
		private void OnEntertainmentWMABitrateChanged(RecordCDBitRateSetting newBitRate)
		{
			NavListBox box = (NavListBox) GetControl("EntertainmentRecordQuality");
			if (box != null)
			{
				// A bitrate outside these three cases leaves the box text unchanged.
				switch (newBitRate)
				{
					case RecordCDBitRateSetting.Kbps192:
						box.Content = "192 Kbps (Best, approx. 175 CDs)";
						break;
					case RecordCDBitRateSetting.Kbps160:
						box.Content = "160 Kbps (approx. 220 CDs)";
						break;
					case RecordCDBitRateSetting.Kbps128:
						box.Content = "128 Kbps (approx. 270 CDs)";
						break;
				}
			}
		}

		/// <summary>
		/// Event handler for the entertainment eject CD when done change.  This also updates the setting page in response.
		/// </summary>
		/// <param name="newState"> The new bCDEnableEject state.</param>
		[EventHandler(typeof(EntertainmentEjectCDChangedEventArgs))]
		private void OnEntertainmentEjectCD(bool newState)
		{
			NavCheckBox box = (NavCheckBox) GetControl("EntertainmentEjectCD");
			if (box != null)
			{
				box.Checked = newState;
			}
		}

		/// <summary>
		/// Event handler for location of the media changing.  This changes the control tree text.
		/// </summary>
		/// <param name="newMusicLibraryLocation">The new collection path i.e. CRW/Media/CD_Ripper_Output or CF/Media/CD_Ripper_Output </param>
		[EventHandler(typeof(MusicLibraryChangedEventArgs))]
		private void OnMediaLocationChanged(string newMusicLibraryLocation)
		{
			// An empty location leaves the tree button title as it was, so it does not lose its
			// suffix.
			if (newMusicLibraryLocation != string.Empty)
			{
				NavTreeButton mediaChange = (NavTreeButton)GetControl("InstallationChangeMedia");

				if (mediaChange != null)
				{
					// The path is split on backslashes, and the third segment is appended to the
					// title; for example "A\B\C\D" appends " (C)". A path with fewer than three
					// segments leaves the plain translated title.
					string[] mediaStringArray = newMusicLibraryLocation.Split('\\');
					string mediaTreeName = LT.Get("Change Location of Media Storage");
					if (mediaStringArray != null && mediaStringArray.Length > 2)
					{
						mediaTreeName += " (" + mediaStringArray[2] + ")";
					}
				
					// Setting the whole title from the translated base each time keeps only the
					// latest location in the suffix.
					mediaChange.Title = mediaTreeName;
				}
			}
		}

		/// <summary>
		/// Event handler for changing master node.  This changes the control tree title to be appended with
		/// the new master node name.  Subscribed to with a parameter pass through enabled.
		/// </summary>
		[EventHandler(typeof(MasterNodeChangedEventArgs), true)]
		private void OnMasterNodeChanged(string masterNodeName, string previousMasterNodeName)
		{
			NavTreeButton control = (NavTreeButton) GetControl("InstallationChangeMaster");
			if (control != null)
			{
				// The title is rebuilt each time from the translated base text, so repeated
				// changes never stack suffixes.
				control.Title = LT.Get("Change Master") + " (" + masterNodeName + ")";
			}
		}

		/// <summary>
		/// Event handler for the NMEA baud rate change.  This also updates the setting page in response.
		/// </summary>
		/// <param name="newBaudRate">The new baud rate for the NMEA connections.</param>
    	[EventHandler(typeof(InstallationNMEABaudRateChangedEventArgs))]
		private void OnInstallationNMEABaudRateChanged(int newBaudRate)
		{
			NavListBox box = (NavListBox) GetControl("InstallationNMEABaudRate");
			if (box == null)
			{
				return;
			}
			// Only 4800 is shown as such; every other value, including 0 or 9600, is shown as
			// 19200.
			if (newBaudRate == 4800)
			{
				box.Content = 4800.ToString();
			}
			else
			{
				box.Content = 19200.ToString();
			}
		}

		/// <summary>
		/// Event handler for the cruising speed of the vessel.  This also updates the setting page in response.
		/// </summary>
		/// <param name="newSpeed">The new value for the speed of the vessel.</param>
    	[EventHandler(typeof(VesselStatisticsCruisingSpeedChangedEventArgs))]
		private void OnVesselCruisingSpeedChanged(Speed newSpeed)
		{
			NavNumericBox box = (NavNumericBox) GetControl("VesselCruisingSpeed");
			if (box != null)
			{
				// An unrecognised speed unit leaves the box unchanged. Values are rounded to whole
				// units, so 7.6 knots shows as "8".
				switch (cInfoSpeed.CurrentDisplayUnit)
				{
					case "KPH":
						box.Content = newSpeed.InKPH.ToString("0");
						break;
					case "MPH":
						box.Content = newSpeed.InMilePerHour.ToString("0");
						break;
                	case "Knots":
						box.Content = newSpeed.InKnots.ToString("0");
						break;

					default:
						break;
				}
			}
		}
						
		/// <summary>
		/// Event handler for the draft of the vessel.  This also updates the setting page in response.
		/// </summary>
		/// <param name="newDepth">The new value for the vessel draft.</param>
    	[EventHandler(typeof(VesselStatisticsDraftChangedEventArgs))]
		private void OnVesselDraftChanged(Depth newDepth)
		{
			NavNumericBox box = (NavNumericBox) GetControl("VesselDraft");
			if (box != null)
			{
				double dblValue = 0;
				switch (cInfoDepth.CurrentDisplayUnit)
				{
					case "Feet":
						dblValue = newDepth.InFeet;
						break;
					
					case "Meters":
						dblValue = newDepth.InMeters;
						break;

					case "Fathoms":
						dblValue = newDepth.InFathoms;
						break;

				}

				box.Content = dblValue.ToString("0.00", LT.NumberFmt);
			}
		}

		/// <summary>
		/// Event handler for the safe depth of the vessel.  This also updates the setting page in response.
		/// </summary>
		/// <param name="newDepth">The new value for the vessel safe depth.</param>
		[EventHandler(typeof(ChartingSafetyContourChangedEventArgs))]
		private void OnVesselSafeDepthChanged(Depth newDepth)
		{
			NavNumericBox box = (NavNumericBox) GetControl("VesselSafeDepth");
			if (box != null)
			{
				double dblValue = 0;
				switch (cInfoDepth.CurrentDisplayUnit)
				{
					case "Feet":
						dblValue = newDepth.InFeet;
						break;
					
					case "Meters":
						dblValue = newDepth.InMeters;
						break;

					case "Fathoms":
						dblValue = newDepth.InFathoms;
						break;

				}

				box.Content = dblValue.ToString("0.00", LT.NumberFmt);
			}
		}

		/// <summary>
		/// Event handler for time zone change (from the service).  This updates the setting page in response.
		/// </summary>
		/// <param name="newTimeZone">The new time zone in text format.</param>
    	[EventHandler(typeof(SystemTimeZoneChangedEventArgs))]
		private void OnSystemTimeZoneChanged(string newTimeZone)
		{
			// Update the tree title with the new time zone.
			NavTreeButton control = (NavTreeButton) GetControl("SystemTimeZone");
			if (control != null)
			{
				// Obtain the information for the time zone.
				TIME_ZONE_INFORMATION tz = TimeZoneInformation.GetTimeZoneInfo(newTimeZone);
				// The choice between the daylight and the standard name follows DateTime.Today in
				// the device's local zone, checked only when this event arrives. The title is not
				// refreshed when daylight saving starts or ends later.
				if (DateTime.Today.IsDaylightSavingTime())
				{
					// We are currently in Daylight Saving time.
					control.Title = LT.Get("Select Time Zone") + " (" + tz.daylightName + ")";
				}
				else
				{
					control.Title = LT.Get("Select Time Zone") + " (" + tz.standardName + ")";
				}
			}
		}

		/// <summary>
		/// Event handler for a change of the time format (from the service).  This causes the setting page to update the time format option in response.
		/// </summary>
		/// <param name="newTimeFormat">The new time format (12 hour or 24 hour).</param>
    	[EventHandler(typeof(SystemTimeFormatChangedEventArgs))]
		private void OnSystemTimeFormatChanged(TimeFormat newTimeFormat)
		{
			NavListBox box = (NavListBox) GetControl("SystemTimeFormat");
			if (box != null)
			{	
				// Every format other than Format12 is shown as "24".
				if (newTimeFormat == TimeFormat.Format12)
				{
					box.Content = "12";
				}
				else
				{
					box.Content = "24";
				}
			}
		}

		/// <summary>
		/// Event handler called when the NavigationTDsChangedEvent occurs.  Used to have the value of the 
		/// navigation preferred TDs be displayed on the setup page.
		/// </summary>
		/// <param name="newState">2/3/4 PTDs</param>
    	[EventHandler(typeof(NavigationTDsChangedEventArgs))]
		private void NavigationTDsChanged(string newState)
		{
			NavListBox box = (NavListBox) GetControl("Preferred TDs");
			if (box != null)
			{
				box.Content = newState;
			}
		}
	}
}
