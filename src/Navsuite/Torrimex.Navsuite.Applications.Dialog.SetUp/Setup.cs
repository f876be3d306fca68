/*
 * Applies the choices made in the setup screens. Most public handlers take a value from a list
 * box, text box, check box or image picker and write it to one of these places: GlobalProperties,
 * LocalSetupProperties, the shared AIS or radar handler, the model server or the hardware
 * controller. Unit choices are written to the data cache and then announced through
 * EventMediatorFacade so other applications can follow. The group repetition interval grid and the
 * AIS list and detail dialogs are created lazily by properties, and their menu handlers are handed
 * out as ordered ArrayLists. Opening and closing those dialogs is not done here; it is requested
 * upward through DialogOpen and DialogClosed using the dialog's key.
 */
using System;
using System.Collections;

using Torrimex.Cip.RemotingInterfaces;

using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Toolkit.ExceptionManagement;

using Torrimex.Navsuite.DataCaching;
using Torrimex.Navsuite.DataCacheServer;
using Torrimex.Navsuite.EventMediator;
using Torrimex.Navsuite.EventMediatorPublishableEvents;
using Torrimex.Navsuite.SetupProperties;

using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.Common.UnitConversion;

using Torrimex.Navsuite.Geo;

using Torrimex.Navsuite.SharedLocalModules;
using Torrimex.Navsuite.SharedLocalModules.AIS;

using Torrimex.Navsuite.NMEAConfiguration;

using Torrimex.Navsuite.CommandQueue;
using HardwareServiceInterface = Torrimex.Navsuite.HardwareServiceInterface;
using Torrimex.Navsuite.Core.Commands;

namespace Torrimex.Navsuite.Applications.Dialog.SetUp
{
	/// <summary>
	/// Its only own state is the lazily built dialogs and the format provider. The settings it
	/// changes live in singletons and shared handlers, so two Setup instances would act on the same
	/// settings.
	/// </summary>
	public class Setup
	{
		#region Nav vars

		/// <summary>
		/// Built on the first read of DialogGroupRepetitionInterval. The GRI handlers below use
		/// this field directly, so the property must have been read before any of them runs.
		/// </summary>
		private	NavScrollingGridDialog	_dialogGroupRepetitionInterval;

		#endregion

		#region AIS dialog vars

		/// <summary>
		/// Each AIS dialog field is filled by its property getter on first read. The menu handlers
		/// further down dereference these fields directly, so they depend on the matching property
		/// having been read first.
		/// </summary>
		private	NavScrollingGridDialog		_dialogAISFilterByType;
		private	AISSourcesScrollingGridDialog		_dialogAISList;
		private	AISSafeMessagesScrollingGridDialog	_dialogAISMessagesList;
		private	NavGenericDialog				_dialogAISDetails;
		private	NavGenericDialog				_dialogAISMsgDetails;

		#endregion

		#region Properties

		public NavScrollingGridDialog DialogGroupRepetitionInterval
		{
			get
			{
				// The grid is built and filled only once. Later reads return the same dialog with
				// the same rows, unlike DialogAISFilterByType, which refills on every read.
				if (_dialogGroupRepetitionInterval == null)
				{
					_dialogGroupRepetitionInterval = new NavScrollingGridDialog("GroupRepetitionInterval");
					// Row selection only switches the OK button between active and inactive; the
					// chosen row is read later by SelectGroupRepetitionInterval.
					_dialogGroupRepetitionInterval.GridRowSelected += new Torrimex.Navsuite.Common.UI.GridRowClickedEventHandler(_dialogGroupRepetitionInterval_GridRowSelected);
					_dialogGroupRepetitionInterval.GridInitialise(1, 45);
					_dialogGroupRepetitionInterval.DialogTitle = LT.Get("Group Repetition Interval");
					PopulateGridRepetitionInterval();
				}// if

				return _dialogGroupRepetitionInterval;
			}
			// Assigning null makes the next read build and populate a fresh dialog with a new
			// row-selected subscription.
			set
			{
				_dialogGroupRepetitionInterval = value;
			}
		}
		#endregion

		#region Events

		public delegate void LanguageChangedDelegate(string newLanguage);
		public event LanguageChangedDelegate LanguageChangedEventHandler;
		/// <summary>
		/// Raised only from Language_ItemSelected, with the list item's display text as the new
		/// language.
		/// </summary>
		private void OnLanguageChanged(string newLanguage)
		{
			if (LanguageChangedEventHandler != null)
			{
				LanguageChangedEventHandler(newLanguage);
			}
		}

		public delegate void SafeDepthLessThanDraftDelegate(object sender, EventArgs e);
		public event SafeDepthLessThanDraftDelegate SafeDepthLessThanDraft;
		/// <summary>
		/// Raised by ChartSafetyContour_Changed and Draft_Changed whenever the stored safety
		/// contour, in meters, is at or below the stored draft.
		/// </summary>
		private void OnSafeDepthLessThanDraft()
		{
			if (SafeDepthLessThanDraft != null)
			{
				SafeDepthLessThanDraft(this, EventArgs.Empty);
			}
		}

		public event DialogClosedDelegate DialogClosed;
		public event DialogOpenDelegate DialogOpen;

		/// <summary>
		/// The menu handlers never hide a dialog themselves. They pass the dialog's Key here, and
		/// the subscriber decides what closing means.
		/// </summary>
		public virtual void OnDialogClosed(DialogClosedEventArgs e)
		{
			if (DialogClosed != null)
			{
				DialogClosed(this, e);
			}
		}

		/// <summary>
		/// Used by the AIS detail handlers once the detail text is in place, so the subscriber
		/// opens a dialog that is already filled.
		/// </summary>
		public virtual void OnDialogOpen(DialogOpenEventArgs e)
		{
			if (DialogOpen != null)
			{
				DialogOpen(this, e);
			}
		}
		#endregion

		#region Variable decalrations
		/// <summary>
		/// Gives the current display unit name for a quantity such as Speed, Depth or
		/// DistanceLarge. The text-box handlers use it to learn which unit a typed number is in
		/// before converting it.
		/// </summary>
		private NauticalFormatProvider _Fmt = NauticalFormatProvider.Instance;
		#endregion
		#region Setup methods

		public Setup()
		{
		}
		/// <summary>
		/// Index 0 is the cancel handler and index 1 the select handler. Reordering the Add calls
		/// changes which handler the caller finds at each position.
		/// </summary>
		public System.Collections.ArrayList GetGroupRepetitionIntervalMethods()
		{
			System.Collections.ArrayList methods = new System.Collections.ArrayList();
			methods.Add(new MultiChangedEventHandler(CancelGroupRepetitionInterval));
			methods.Add(new MultiChangedEventHandler(SelectGroupRepetitionInterval));
			return methods;
		}

		private void SelectGroupRepetitionInterval(object sender, MultiChangedEventArgs e)
		{
			// The row codes are the strings "0" to "17" assigned in
			// PopulateGridRepetitionInterval. Only the first selected code is used.
			string[] selectedCodes = _dialogGroupRepetitionInterval.GridSelectedRowCodes();
			if (selectedCodes != null && selectedCodes.Length > 0)
			{
				// The code is parsed into the stored index. For example, the row whose code is
				// "12" stores 12, even though the rows coded "11" and "12" show the same number in
				// their text.
				GlobalProperties.Instance.NavigationGRIIndex = Int16.Parse(selectedCodes[0]);
			}
			// The dialog is reset and reported closed whether or not a row was selected. With no
			// selection, the stored index is left unchanged.
			CloseGRIDialog();
		}

		private void CancelGroupRepetitionInterval(object sender, MultiChangedEventArgs e)
		{
			CloseGRIDialog();
		}

		private void CloseGRIDialog()
		{
			// Clearing the selection and disabling OK means the next time the dialog is shown it
			// starts unselected. OK stays inactive until the row-selected handler sees at least
			// one selected row.
			_dialogGroupRepetitionInterval.GridSetRowSelectedAll(false, false);
			_dialogGroupRepetitionInterval.GridScrollToTop();
			_dialogGroupRepetitionInterval.DialogMenu.GetButton("btnOK").State = ButtonState.Inactive;
			OnDialogClosed(new DialogClosedEventArgs(_dialogGroupRepetitionInterval.Key));
		}

		public void SystemDateFormat_ItemSelected(object sender, NavListboxItemSelectedArgs e)
		{
			// Any exception from the property setter is swallowed, so a rejected format leaves the
			// previous one in place without notice.
			try
			{
				GlobalProperties.Instance.SystemDateFormat = e.ItemValue;
			}
			catch { }
		}
		/// <summary>
		/// ItemValue carries the enum's numeric value as text. The case names map to the unit names
		/// written to the cache. For example, NauticalMiles writes "Nautical Miles" under
		/// "DistanceLarge". An enum value outside the three cases leaves unitsString empty, so
		/// nothing is written or published. Convert.ToInt16 runs before the try, so non-numeric
		/// text throws out of the handler rather than being reported through ExceptionManager.
		/// </summary>
		public void DistanceUnitsLarge_ItemSelected(object sender, NavListboxItemSelectedArgs e)
		{
			string unitsString = string.Empty;
			DistanceUnitsLarge distanceLargeCategory = (DistanceUnitsLarge)Convert.ToInt16(e.ItemValue);

			switch (distanceLargeCategory)
			{
				case DistanceUnitsLarge.Kilometers:
					unitsString = "Kilometers";
					break;
				case DistanceUnitsLarge.NauticalMiles:
					unitsString = "Nautical Miles";
					break;
				case DistanceUnitsLarge.Miles:
					unitsString = "Statute Miles";
					break;
			}

			if (unitsString != string.Empty )
			{
				string ParameterCode = "DistanceLarge";
				try
				{
					// The cache accessor records the new unit name for this parameter code and
					// returns an Int32 column ID, which is the value the first published event
					// carries.
					ICacheAccessor cacheQuery = new UpdateUnitsCacheAccessor(ParameterCode, unitsString);
					var unitsColID = (Int32)DataCache.Instance.AccessDataCache(cacheQuery);

					// Publish event so other applications can update their group members
					EventMediatorFacade.Publish(new UnitFormatChangedEventArgs(ParameterCode, unitsColID));
					// The cache is updated before either event goes out. If the update or cast
					// throws, neither event is published and the exception is only reported.
					EventMediatorFacade.Publish(new UnitsDistanceLargeChangedEventArgs(distanceLargeCategory));
				}
				catch (Exception ex)
				{
					ExceptionManager.Publish(ex);
				}
			}
		}
		/// <summary>
		/// Same path as DistanceUnitsLarge_ItemSelected, under parameter code "DistanceSmall", with
		/// cache names Feet, Yards and Meters.
		/// </summary>
		public void DistanceUnitsSmall_ItemSelected(object sender, NavListboxItemSelectedArgs e)
		{
			DistanceUnitsSmall distanceSmallCategory = (DistanceUnitsSmall)Convert.ToInt16(e.ItemValue);
			string unitsString = string.Empty;
			switch (distanceSmallCategory)
			{
				case DistanceUnitsSmall.Feet:
					unitsString = "Feet";
					break;
				case DistanceUnitsSmall.Yards:
					unitsString = "Yards";
					break;
				case DistanceUnitsSmall.Meters:
					unitsString = "Meters";
					break;
			}
			if (unitsString != string.Empty)
			{
				string ParameterCode = "DistanceSmall";
				try
				{
					ICacheAccessor cacheQuery = new UpdateUnitsCacheAccessor(ParameterCode, unitsString);
					var unitsColID = (Int32)DataCache.Instance.AccessDataCache(cacheQuery);

					// Publish event so other applications can update their group members
					EventMediatorFacade.Publish(new UnitFormatChangedEventArgs(ParameterCode, unitsColID));
					EventMediatorFacade.Publish(new UnitsDistanceSmallChangedEventArgs(distanceSmallCategory));
				}
				catch (Exception ex)
				{
					ExceptionManager.Publish(ex);
				}
			}
		}
		/// <summary>
		/// Same path as the distance handlers, under "Temperature". Only Fahrenheit and Celsius
		/// produce a cache name; any other value does nothing.
		/// </summary>
		public void TemperatureUnits_ItemSelected(object sender, NavListboxItemSelectedArgs e)
		{
			TemperatureUnits temperatureCategory = (TemperatureUnits)Convert.ToInt16(e.ItemValue);
			string unitsString = string.Empty;
			switch (temperatureCategory)
			{
				case TemperatureUnits.Fahrenheit:
					unitsString = "Degrees Fahrenheit";
					break;
				case TemperatureUnits.Celsius:
					unitsString = "Degrees Celsius";
					break;
			}
			if (unitsString != string.Empty)
			{
				string ParameterCode = "Temperature";
				try
				{
					ICacheAccessor cacheQuery = new UpdateUnitsCacheAccessor(ParameterCode, unitsString);
					var unitsColID = (Int32)DataCache.Instance.AccessDataCache(cacheQuery);

					// Publish event so other applications can update their group members
					EventMediatorFacade.Publish(new UnitFormatChangedEventArgs(ParameterCode, unitsColID));
					EventMediatorFacade.Publish(new UnitsTemperatureChangedEventArgs(temperatureCategory));
				}
				catch (Exception ex)
				{
					ExceptionManager.Publish(ex);
				}
			}
		}
		/// <summary>
		/// Same path under "Depth", with cache names Feet, Meters and Fathoms. The depth text-box
		/// handlers later read the display unit back through _Fmt.
		/// </summary>
		public void DepthUnits_ItemSelected(object sender, NavListboxItemSelectedArgs e)
		{
			string unitsString = string.Empty;
			DepthUnits depthCategory = (DepthUnits)Convert.ToInt16(e.ItemValue);
			switch (depthCategory)
			{
				case DepthUnits.Feet:
					unitsString = "Feet";
					break;
				case DepthUnits.Meters:
					unitsString = "Meters";
					break;
				case DepthUnits.Fathoms:
					unitsString = "Fathoms";
					break;
			}
			if (unitsString != string.Empty)
			{
				string ParameterCode = "Depth";
				try
				{
					ICacheAccessor cacheQuery = new UpdateUnitsCacheAccessor(ParameterCode, unitsString);
					var unitsColID = (Int32)DataCache.Instance.AccessDataCache(cacheQuery);

					// Publish event so other applications can update their group members
					EventMediatorFacade.Publish(new UnitFormatChangedEventArgs(ParameterCode, unitsColID));
					EventMediatorFacade.Publish(new UnitsDepthChangedEventArgs(depthCategory));
				}
				catch (Exception ex)
				{
					ExceptionManager.Publish(ex);
				}
			}
		}
		/// <summary>
		/// Same path under "Speed". The three speed choices each write their own cache name, and
		/// the second event carries the SpeedUnits value itself.
		/// </summary>
		public void SpeedUnits_ItemSelected(object sender, NavListboxItemSelectedArgs e)
		{
			string unitsString = string.Empty;
			SpeedUnits speedCategory = (SpeedUnits)Convert.ToInt16(e.ItemValue);

			switch (speedCategory)
			{
				case SpeedUnits.Knots:
					unitsString = "Knots";
					break;
				case SpeedUnits.MPH:
					unitsString = "Mile per Hour";
					break;
				case SpeedUnits.KPH:
					unitsString = "Kilometers per hour";
					break;
			}

			if (unitsString != string.Empty)
			{
				string ParameterCode = "Speed";
				try
				{
					ICacheAccessor cacheQuery = new UpdateUnitsCacheAccessor(ParameterCode, unitsString);
					var unitsColID = (Int32)DataCache.Instance.AccessDataCache(cacheQuery);

					// Publish event so other applications can update their group members
					EventMediatorFacade.Publish(new UnitFormatChangedEventArgs(ParameterCode, unitsColID));
					EventMediatorFacade.Publish(new UnitsSpeedChangedEventArgs(speedCategory));
				}
				catch (Exception ex)
				{
					ExceptionManager.Publish(ex);
				}
			}
		}
		/// <summary>
		/// Same path under "Volume". US and Imperial gallons are distinct enum values and write
		/// distinct cache names.
		/// </summary>
		public void LiquidVolumeUnits_ItemSelected(object sender, NavListboxItemSelectedArgs e)
		{
			LiquidVolumeUnits liquidVolumeUnitsCategory = (LiquidVolumeUnits)Convert.ToInt16(e.ItemValue);
			string unitsString = string.Empty;
			switch (liquidVolumeUnitsCategory)
			{
				case LiquidVolumeUnits.Gallons:
					unitsString = "Gallons (US)";
					break;
				case LiquidVolumeUnits.Liters:
					unitsString = "Liters";
					break;
				case LiquidVolumeUnits.ImperialGallons:
					unitsString = "Gallons (Imperial)";
					break;
			}
			if (unitsString != string.Empty)
			{
				string ParameterCode = "Volume";
				try
				{
					ICacheAccessor cacheQuery = new UpdateUnitsCacheAccessor(ParameterCode, unitsString);
					var unitsColID = (Int32)DataCache.Instance.AccessDataCache(cacheQuery);

					// Publish event so other applications can update their group members
					EventMediatorFacade.Publish(new UnitFormatChangedEventArgs(ParameterCode, unitsColID));
					EventMediatorFacade.Publish(new UnitsLiquidVolumeChangedEventArgs(liquidVolumeUnitsCategory));
				}
				catch (Exception ex)
				{
					ExceptionManager.Publish(ex);
				}
			}
		}
		/// <summary>
		/// Same path under "Pressure". Hectopascal is written to the cache as "hPa".
		/// </summary>
		public void PressureUnits_ItemSelected(object sender, NavListboxItemSelectedArgs e)
		{
			PressureUnits pressureCategory = (PressureUnits)Convert.ToInt16(e.ItemValue);
			string unitsString = string.Empty;
			switch (pressureCategory)
			{
				case PressureUnits.Bar:
					unitsString = "Bar";
					break;
				case PressureUnits.PSI:
					unitsString = "PSI";
					break;
				case PressureUnits.Hectopascal:
					unitsString = "hPa";
					break;
			}
			if (unitsString != string.Empty)
			{
				string ParameterCode = "Pressure";
				try
				{
					ICacheAccessor cacheQuery = new UpdateUnitsCacheAccessor(ParameterCode, unitsString);
					var unitsColID = (Int32)DataCache.Instance.AccessDataCache(cacheQuery);

					// Publish event so other applications can update their group members
					EventMediatorFacade.Publish(new UnitFormatChangedEventArgs(ParameterCode, unitsColID));
					EventMediatorFacade.Publish(new UnitsPressureChangedEventArgs(pressureCategory));
				}
				catch (Exception ex)
				{
					ExceptionManager.Publish(ex);
				}
			}
		}

		public void SimulateMode_ItemSelected(object sender, NavListboxItemSelectedArgs e)
		{
			try
			{
				// The cast does not check that the number is a defined SimulateModeEnum member;
				// only a conversion or setter exception is swallowed.
				GlobalProperties.Instance.SimulateMode = (SimulateModeEnum)Convert.ToInt16(e.ItemValue);
			}
			catch { }
		}
		/// <summary>
		/// The typed number is parsed with LT.NumberFmt and read as being in the current speed
		/// display unit. For example, with Knots showing, "6.5" stores Speed.Knots(6.5). If the
		/// unit name is not KPH, MPH or Knots, Speed.Zero is stored. If parsing fails, nothing is
		/// stored and the box keeps the typed text.
		/// </summary>
		public void SimulateSpeed_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			double decVal = 0.0;
			if (double.TryParse(e.NewContent, System.Globalization.NumberStyles.Float, LT.NumberFmt, out decVal))
			{
				Speed SimulateSpeed = Speed.Zero;
				string simSpeedString = _Fmt.GetUnitInfo("Speed").CurrentDisplayUnit;
				switch (simSpeedString)
				{
					case "KPH": SimulateSpeed = Speed.KPH(decVal); break;
					case "MPH": SimulateSpeed = Speed.MilesPerHour(decVal); break;
					case "Knots": SimulateSpeed = Speed.Knots(decVal); break;
				}
				GlobalProperties.Instance.SimulateSpeed = SimulateSpeed;
			}
		}

		/// <summary>
		/// The model server is asked first, and the local PositionBearingMode is updated only if
		/// TryExecuteCommand reports no exception. On failure the two stay as they were, with
		/// nothing shown to the user.
		/// </summary>
		public void BearingMode_ItemSelected(object sender, NavListboxItemSelectedArgs e)
		{
			try
			{
				ICommand cmd = new UpdateBearingModeCmd(Convert.ToInt16(e.ItemValue));
				System.Exception exep;
				Torrimex.Navsuite.ModelServer.ModelServerFacade.TryExecuteCommand(cmd, out exep);

				if (exep == null)
				{
					GlobalProperties.Instance.PositionBearingMode = (BearingMode)Convert.ToInt16(e.ItemValue);
				}
			}
			catch { }
		}

		public void AutopilotMode_ItemSelected(object sender, NavListboxItemSelectedArgs e)
		{
			try
			{
				// Autopilot mode reuses the BearingMode enum. Nothing is sent to the model server,
				// unlike BearingMode_ItemSelected.
				GlobalProperties.Instance.PositionAutopilotMode = (BearingMode)Convert.ToInt16(e.ItemValue);
			}
			catch { }
		}
		public void ManualVariation_Changed(object sender, NavTextboxContentChangedArgs e)
		{
		}

		public void PositionSource_ItemSelected(object sender, NavListboxItemSelectedArgs e)
		{
			try
			{
				// A value that fails to convert, or that the setter rejects, is swallowed
				// silently.
				GlobalProperties.Instance.PositionPositionSource = (PositionSource)Convert.ToInt16(e.ItemValue);
			}
			catch { }
		}
		public void GPSSpeedAveraging_ItemSelected(object sender, NavListboxItemSelectedArgs e)
		{
			try
			{
				// The averaging value is stored as a plain Int32 taken from ItemValue.
				GlobalProperties.Instance.PositionGPSSpeedAveraging = Convert.ToInt32(e.ItemValue);
			}
			catch { }
		}
		/// <summary>
		/// Convert.ToInt32 throws on empty, decimal or out-of-range text. For example, "12.5" gives
		/// a FormatException. The catch writes the last stored value back into the box, so the box
		/// shows what is actually saved. A setter that throws is handled the same way.
		/// </summary>
		public void LowestSatElevation_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			NavTextBox navTextBox = (NavTextBox)sender;

			try
			{
				GlobalProperties.Instance.PositionLowestSatElevation = Convert.ToInt32(e.NewContent);
			}
			catch
			{
				navTextBox.Content = GlobalProperties.Instance.PositionLowestSatElevation.ToString();
			}
		}
		/// <summary>
		/// Same revert-on-failure pattern as LowestSatElevation_Changed, applied to the DGPS beacon
		/// frequency.
		/// </summary>
		public void BeconFrequency_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			NavTextBox navTextBox = (NavTextBox)sender;

			try
			{
				GlobalProperties.Instance.PositionDGPSBeconFrequency = Convert.ToInt32(e.NewContent);
			}
			catch
			{
				navTextBox.Content = GlobalProperties.Instance.PositionDGPSBeconFrequency.ToString();
			}
		}
		/// <summary>
		/// Same revert-on-failure pattern, applied to the DGPS beacon baud rate. No range is
		/// checked here, so any Int32 is accepted.
		/// </summary>
		public void BeconBaudRate_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			NavTextBox navTextBox = (NavTextBox)sender;

			try
			{
				GlobalProperties.Instance.PositionDGPSBeaconBaudRate = Convert.ToInt32(e.NewContent);
			}
			catch
			{
				navTextBox.Content = GlobalProperties.Instance.PositionDGPSBeaconBaudRate.ToString();
			}
		}
		public void DifferentialOperation_ItemSelected(object sender, Torrimex.Navsuite.Common.UI.NavListboxItemSelectedArgs e)
		{
			try
			{
				// The value is cast to DifferentialOperation without a range check; only
				// exceptions are swallowed.
				GlobalProperties.Instance.PositionDGPSDifferentialOperation = (DifferentialOperation)Convert.ToInt16(e.ItemValue);
			}
			catch { }
		}

		/// <summary>
		/// Same revert-on-failure pattern for the DGPS data timeout. The sender must be a
		/// NavTextBox, or the cast throws before the try.
		/// </summary>
		public void DataTimeout_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			NavTextBox navTextBox = (NavTextBox)sender;

			try
			{
				GlobalProperties.Instance.PositionDGPSDataTimeout = Convert.ToInt32(e.NewContent);
			}
			catch
			{
				navTextBox.Content = GlobalProperties.Instance.PositionDGPSDataTimeout.ToString();
			}
		}

		#region AIS

		/// <summary>
		/// Unlike the GRI dialog, the grid is rebuilt on every read, so the Yes/No column always
		/// matches the AISHandler filter flags at the moment the dialog is fetched.
		/// </summary>
		public NavScrollingGridDialog DialogAISFilterByType
		{
			get
			{
				if (_dialogAISFilterByType == null)
				{
					_dialogAISFilterByType = new NavScrollingGridDialog("AISFilterByType");
					_dialogAISFilterByType.GridRowSelected += new GridRowClickedEventHandler(_dialogAISFilterByType_GridRowSelected);
					_dialogAISFilterByType.GridInitialise(2, 45);
					_dialogAISFilterByType.DialogTitle = LT.Get("Show vessel by type");
				}
				// repopulate to reflect currently selected objects
				PopulateAISFilterByType();
				return _dialogAISFilterByType;
			}
			set
			{
				_dialogAISFilterByType = value;
			}
		}

		/// <summary>
		/// The AIS handler is fetched before the null check. The list is refreshed on every read
		/// with the current sorted source strings and the selected source key, so the selection
		/// survives reopening.
		/// </summary>
		public AISSourcesScrollingGridDialog DialogAISList
		{
			get
			{
				AISHandler aisHandler = SharedModuleManager.AISHandler;
				if (_dialogAISList == null)
				{
					_dialogAISList = new AISSourcesScrollingGridDialog();
					_dialogAISList.GridRowSelected += new Torrimex.Navsuite.Common.UI.GridRowClickedEventHandler(_dialogAISList_GridRowSelected);
				}
				_dialogAISList.UpdateAISList(aisHandler.GetSortedAISSourcesStrings(), aisHandler.SelectedAISSourceKey);
				return _dialogAISList;
			}
			set
			{
				_dialogAISList = value;
			}
		}

		/// <summary>
		/// Same pattern as DialogAISList, but fed from the safety message list and the selected
		/// message key.
		/// </summary>
		public AISSafeMessagesScrollingGridDialog DialogAISMessagesList
		{
			get
			{
				AISHandler aisHandler = SharedModuleManager.AISHandler;
				if (_dialogAISMessagesList == null)
				{
					_dialogAISMessagesList = new AISSafeMessagesScrollingGridDialog();
					_dialogAISMessagesList.GridRowSelected += new GridRowClickedEventHandler(_dialogAISMessagesList_GridRowSelected);
				}
				_dialogAISMessagesList.UpdateAISList(aisHandler.GetSortedAISMessagesStrings(), aisHandler.SelectedAISMsgKey);
				return _dialogAISMessagesList;
			}
			set
			{
				_dialogAISMessagesList = value;
			}
		}

		/// <summary>
		/// Created empty. DoAISObjectDetails puts a new text control into it each time details are
		/// requested.
		/// </summary>
		public NavGenericDialog DialogAISDetails
		{
			get
			{
				if (_dialogAISDetails == null)
				{
					_dialogAISDetails = new NavGenericDialog("_dialogAISDetails");
					_dialogAISDetails.DialogTitle = LT.Get("Details");
				}
				return _dialogAISDetails;
			}
			set
			{
				_dialogAISDetails = value;
			}
		}

		/// <summary>
		/// Created empty and filled by DoAISMsgDetails; the key passed to the constructor is the
		/// one later reported through DialogOpen and DialogClosed.
		/// </summary>
		public NavGenericDialog DialogAISMsgDetails
		{
			get
			{
				if (_dialogAISMsgDetails == null)
				{
					_dialogAISMsgDetails = new NavGenericDialog("_dialogAISMsgDetails");
					_dialogAISMsgDetails.DialogTitle = LT.Get("Details");
				}
				return _dialogAISMsgDetails;
			}
			set
			{
				_dialogAISMsgDetails = value;
			}
		}

		/// <summary>
		/// Order is exit first, then the handler for a change to the on/off button; callers receive
		/// them by position.
		/// </summary>
		public ArrayList GetAISFilterByTypeMethods()
		{
			ArrayList methods = new ArrayList();

			// exit
			methods.Add(new MultiChangedEventHandler(ReturnAISFilterByTypeDialog));
			// rows changed
			methods.Add(new MultiChangedEventHandler(DoEnableAISFilterByType));

			return methods;
		}

		/// <summary>
		/// Order is exit, sort by, clear messages, then details.
		/// </summary>
		public ArrayList GetAISMessagesListMenuDelegates()
		{
			ArrayList methods = new ArrayList();

			// exit
			methods.Add(new MultiChangedEventHandler(ReturnAISMessagesListDialog));
			// sortBy
			methods.Add(new MultiChangedEventHandler(DoAISMsgsSortBy));
			// clear messages
			methods.Add(new MultiChangedEventHandler(DoAISMsgsClear));
			// details
			methods.Add(new MultiChangedEventHandler(DoAISMsgDetails));

			return methods;
		}

		/// <summary>
		/// Order is exit, details, then sort by. This differs from the messages list, where sort by
		/// comes before details.
		/// </summary>
		public ArrayList GetAISListMenuDelegates()
		{
			ArrayList methods = new ArrayList();

			// exit
			methods.Add(new MultiChangedEventHandler(ReturnAISListDialog));
			// details
			methods.Add(new MultiChangedEventHandler(DoAISObjectDetails));
			// sortBy
			methods.Add(new MultiChangedEventHandler(DoAISSortBy));

			return methods;
		}
		public ArrayList GetAISDetailsMenuDelegates()
		{
			ArrayList methods = new ArrayList();

			// exit
			methods.Add(new MultiChangedEventHandler(ReturnAISDetailsDialog));

			return methods;
		}

		public ArrayList GetAISMsgDetailsMenuDelegates()
		{
			ArrayList methods = new ArrayList();

			// exit
			methods.Add(new MultiChangedEventHandler(ReturnAISMsgDetailsDialog));

			return methods;
		}
		public void AIS_EnabledChanged(object sender, NavCheckBoxStateChangedArgs e)
		{
			// The check box state is stored directly; no AIS handler property is touched here.
			GlobalProperties.Instance.AISEnabled = e.NewState;
		}

		public void AIS_SimulateEnabledChanged(object sender, NavCheckBoxStateChangedArgs e)
		{
			GlobalProperties.Instance.AISSimulationOn = e.NewState;
		}

		/// <summary>
		/// The number is read in the current large-distance unit and stored in meters on the AIS
		/// handler. For example, with Kilometers showing, "2" stores Distance.KM(2).InMeters. If
		/// the unit name is none of Miles, Kilometers or NauticalMiles, the number is stored
		/// unconverted.
		/// </summary>
		public void AIS_FilterByDistanceSelected(object sender, NavTextboxContentChangedArgs e)
		{
			double decVal = 0.0;
			if (double.TryParse(e.NewContent, System.Globalization.NumberStyles.Float, LT.NumberFmt, out decVal))
			{
				string distanceString = _Fmt.GetUnitInfo("DistanceLarge").CurrentDisplayUnit;
				switch (distanceString)
				{
					case "Miles": decVal = Torrimex.Navsuite.Geo.Distance.SM(decVal).InMeters; break;
					case "Kilometers": decVal = Torrimex.Navsuite.Geo.Distance.KM(decVal).InMeters; break;
					case "NauticalMiles": decVal = Torrimex.Navsuite.Geo.Distance.NM(decVal).InMeters; break;
				}
				SharedModuleManager.AISHandler.FilterDistanceMax = decVal;
			}
		}

		/// <summary>
		/// Only GlobalProperties values are reset here. The CPA minimum becomes half a nautical
		/// mile expressed in meters, and the TCPA limit becomes 2, in the same minutes
		/// AIS_TCPALimitSelected stores. Settings held on the AIS handler itself, such as the
		/// distance and speed filters, are left to whoever handles the published restore event.
		/// </summary>
		public void AIS_RestoreToFactoryDefaults(object sender, EventArgs e)
		{
			GlobalProperties.Instance.AISEnabled = false;
			GlobalProperties.Instance.AISSimulationOn = false;
			GlobalProperties.Instance.AISDangerousShipAlarm = false;
			GlobalProperties.Instance.AISProximityAlarmOn = false;
			GlobalProperties.Instance.AISLostShipAlarmOn = false;
			GlobalProperties.Instance.AISTCPAMin = 2;
			GlobalProperties.Instance.AISCPAMin = Torrimex.Navsuite.Geo.Distance.NM(0.5).InMeters;
			GlobalProperties.Instance.AISProximityRadius = 0.0;

			EventMediatorFacade.Publish(new AISRestoreLocalSettingsEventArgs());
		}

		/// <summary>
		/// The minimum speed filter is stored in meters per second, converted from the current
		/// speed display unit. An unknown unit name stores the number as typed.
		/// </summary>
		public void AIS_FilterBySpeedSelected(object sender, NavTextboxContentChangedArgs e)
		{
			double decVal = 0.0;
			if (double.TryParse(e.NewContent, System.Globalization.NumberStyles.Float, LT.NumberFmt, out decVal))
			{
				string speedString = _Fmt.GetUnitInfo("Speed").CurrentDisplayUnit;
				switch (speedString)
				{
					case "KPH": decVal = Torrimex.Navsuite.Geo.Speed.KPH(decVal).InMetersPerSecond; break;
					case "MPH": decVal = Torrimex.Navsuite.Geo.Speed.MilesPerHour(decVal).InMetersPerSecond; break;
					case "Knots": decVal = Torrimex.Navsuite.Geo.Speed.Knots(decVal).InMetersPerSecond; break;
				}
				SharedModuleManager.AISHandler.FilterSpeedMin = decVal;
			}
		}
		public void AIS_ShowDangerousOnlyChanged(object sender, NavCheckBoxStateChangedArgs e)
		{
			// The flag goes straight to the AIS handler rather than to GlobalProperties.
			SharedModuleManager.AISHandler.DangerousOnly = e.NewState;
		}

		public void AIS_DangerousVesselAlarmChanged(object sender, NavCheckBoxStateChangedArgs e)
		{
			GlobalProperties.Instance.AISDangerousShipAlarm = e.NewState;
		}
		public void AIS_LostVesselAlarmChanged(object sender, NavCheckBoxStateChangedArgs e)
		{
			GlobalProperties.Instance.AISLostShipAlarmOn = e.NewState;
		}

		/// <summary>
		/// uint.TryParse ignores negative, decimal or oversized text, so the stored MMSI only
		/// changes for a whole number from 0 to uint.MaxValue.
		/// </summary>
		public void AIS_MMSISelected(object sender, NavTextboxContentChangedArgs e)
		{
			uint mmsi;
			if (uint.TryParse(e.NewContent, out mmsi))
			{
				GlobalProperties.Instance.AISMMSI = mmsi;
			}
		}
		/// <summary>
		/// Whole minutes only. Text that does not parse leaves the stored limit unchanged.
		/// </summary>
		public void AIS_TCPALimitSelected(object sender, NavTextboxContentChangedArgs e)
		{
			int minutes;
			if (int.TryParse(e.NewContent, out minutes))
			{
				GlobalProperties.Instance.AISTCPAMin = minutes;
			}
		}
		/// <summary>
		/// Stored on the AIS handler in minutes; a failed parse changes nothing.
		/// </summary>
		public void AIS_ProjectedTimeSelected(object sender, NavTextboxContentChangedArgs e)
		{
			int minutes;
			if (int.TryParse(e.NewContent, out minutes))
			{
				SharedModuleManager.AISHandler.ProjectedTime = minutes;
			}
		}
		/// <summary>
		/// Same conversion as AIS_FilterByDistanceSelected, but the meters go to
		/// GlobalProperties.AISCPAMin, the value reset to half a nautical mile by
		/// AIS_RestoreToFactoryDefaults.
		/// </summary>
		public void AIS_CPALimitSelected(object sender, NavTextboxContentChangedArgs e)
		{
			double decVal = 0.0;
			if (double.TryParse(e.NewContent, System.Globalization.NumberStyles.Float, LT.NumberFmt, out decVal))
			{
				string distanceString = _Fmt.GetUnitInfo("DistanceLarge").CurrentDisplayUnit;
				switch (distanceString)
				{
					case "Miles": decVal = Torrimex.Navsuite.Geo.Distance.SM(decVal).InMeters; break;
					case "Kilometers": decVal = Torrimex.Navsuite.Geo.Distance.KM(decVal).InMeters; break;
					case "NauticalMiles": decVal = Torrimex.Navsuite.Geo.Distance.NM(decVal).InMeters; break;
				}
				GlobalProperties.Instance.AISCPAMin = decVal;
			}
		}

		/// <summary>
		/// int.Parse has no surrounding try, so non-numeric ItemValue throws out of the handler.
		/// </summary>
		public void AIS_RangeRingsChanged(object sender, NavListboxItemSelectedArgs e)
		{
			SharedModuleManager.AISHandler.RangeRings = int.Parse(e.ItemValue);
		}
		/// <summary>
		/// The list value is in minutes and is stored as seconds. For example, "5" sets
		/// GoneTimeOutInSec to 300. Non-numeric text throws, since nothing catches it.
		/// </summary>
		public void AIS_IconScreenPersistenceChanged(object sender, NavListboxItemSelectedArgs e)
		{
			int minutes = int.Parse(e.ItemValue);
			SharedModuleManager.AISHandler.GoneTimeOutInSec = minutes * 60;
		}

		public void AIS_ProximityAlarmChanged(object sender, NavCheckBoxStateChangedArgs e)
		{
			GlobalProperties.Instance.AISProximityAlarmOn = e.NewState;
		}
		public void AIS_ProjectedCourseChanged(object sender, NavCheckBoxStateChangedArgs e)
		{
			// The flag goes straight to the AIS handler.
			SharedModuleManager.AISHandler.ProjectedCourse = e.NewState;
		}
		/// <summary>
		/// Same distance conversion as the CPA limit. The result, in meters, is the radius
		/// AIS_RestoreToFactoryDefaults resets to 0.
		/// </summary>
		public void AIS_ProximityRadiusChanged(object sender, NavTextboxContentChangedArgs e)
		{
			double decVal = 0.0;
			if (double.TryParse(e.NewContent, System.Globalization.NumberStyles.Float, LT.NumberFmt, out decVal))
			{
				string distanceString = _Fmt.GetUnitInfo("DistanceLarge").CurrentDisplayUnit;
				switch (distanceString)
				{
					case "Miles": decVal = Torrimex.Navsuite.Geo.Distance.SM(decVal).InMeters; break;
					case "Kilometers": decVal = Torrimex.Navsuite.Geo.Distance.KM(decVal).InMeters; break;
					case "NauticalMiles": decVal = Torrimex.Navsuite.Geo.Distance.NM(decVal).InMeters; break;
				}
				GlobalProperties.Instance.AISProximityRadius = decVal;
			}
		}

		/// <summary>
		/// Does nothing with no row selected. The row code is the enum name written by
		/// PopulateAISFilterByType, so Enum.Parse turns it straight back into the ship type.
		/// </summary>
		private void DoEnableAISFilterByType(object sender, MultiChangedEventArgs e)
		{
			string[] selectedRows = _dialogAISFilterByType.GridSelectedRowCodes();
			if (selectedRows.Length == 0)
				return;

			AISShipType sType = (AISShipType)Enum.Parse(typeof(AISShipType), selectedRows[0]);

			MultiButton button = _dialogAISFilterByType.DialogMenu.GetButton("MainPanel", "btnAISFilterByTypeEnabled");

			// Child index 0 of the multi-button means on; any other index means off.
			bool selected = (button.CurrentSelectedChildIndex == 0);

			// set the new state of this particular button
			MultiButton.SetOnOff(button, selected);

			int row = _dialogAISFilterByType.GridCurrentSelectedRowIndex;
			// The button's additional text is copied into column 1 of the current row, so the grid
			// shows the new state without being repopulated.
			_dialogAISFilterByType.GridSetCellText(row, 1, button.AdditionalButtonText);

			AISHandler aisHandler = SharedModuleManager.AISHandler;
			// Each listed type sets its own filter flag. Any other ship type falls to FilterOther.
			switch (sType)
			{
				case AISShipType.Cargo:
					aisHandler.FilterCargo = selected;
					break;
				case AISShipType.HighSpeed:
					aisHandler.FilterHiSpeed = selected;
					break;
				case AISShipType.Passenger:
					aisHandler.FilterPassenger = selected;
					break;
				case AISShipType.Tanker:
					aisHandler.FilterTanker = selected;
					break;
				case AISShipType.Tug:
					aisHandler.FilterTug = selected;
					break;
				default:
					aisHandler.FilterOther = selected;
					break;
			}
		}

		private void ReturnAISFilterByTypeDialog(object sender, MultiChangedEventArgs e)
		{
			OnDialogClosed(new DialogClosedEventArgs(_dialogAISFilterByType.Key));
		}

		/// <summary>
		/// Looks up a multi-button by panel and name on the given dialog and sets it to a keyed
		/// value; the overload below sets an on/off state instead.
		/// </summary>
		private void SetDialogButtonValue(NavDialog dialog, string panel, string button, string key)
		{
			Torrimex.Navsuite.Common.UI.MultiButton theButton = dialog.DialogMenu.GetButton(panel, button);
			MultiButton.SetValue(theButton, key);
		}

		private void SetDialogButtonValue(NavDialog dialog, string panel, string button, bool on)
		{
			Torrimex.Navsuite.Common.UI.MultiButton theButton = dialog.DialogMenu.GetButton(panel, button);
			MultiButton.SetOnOff(theButton, on);
		}

		/// <summary>
		/// Rebuilds the grid from scratch: old rows are deleted, and the adds are wrapped in
		/// BeginAdd and EndAdd. Each row's code is the untranslated enum name, and its cells are
		/// the translated name and a translated Yes or No. Finally all rows are deselected.
		/// </summary>
		private void PopulateAISFilterByType()
		{
			// remove old rows
			_dialogAISFilterByType.GridDeleteAllRows();

			_dialogAISFilterByType.BeginAdd();

			AISHandler aisHandler = SharedModuleManager.AISHandler;

			foreach (AISShipType type in Enum.GetValues(typeof(AISShipType)))
			{
				bool bValue = false;
				switch (type)
				{
					case AISShipType.Cargo: bValue = aisHandler.FilterCargo; break;
					case AISShipType.HighSpeed: bValue = aisHandler.FilterHiSpeed; break;
					case AISShipType.Passenger: bValue = aisHandler.FilterPassenger; break;
					case AISShipType.Tanker: bValue = aisHandler.FilterTanker; break;
					case AISShipType.Tug: bValue = aisHandler.FilterTug; break;
					// Types other than the five listed get no row at all, so the grid only offers
					// those five filters.
					default: continue;
				}
				string[] rowData = new string[2];
				rowData[0] = LT.Get(type.ToString());
				rowData[1] = bValue ? LT.Get("Yes") : LT.Get("No");

				_dialogAISFilterByType.GridAddRow(type.ToString(), rowData);
			}
			_dialogAISFilterByType.EndAdd(1);

			_dialogAISFilterByType.GridSetRowSelectedAll(false, false);
		}

		/// <summary>
		/// With no row selected, the on/off button is cleared and made inactive. Otherwise it is
		/// activated and set from the row's column 1. That text was written with LT.Get("Yes") or
		/// LT.Get("No"), and it is compared with the same call here.
		/// </summary>
		private void _dialogAISFilterByType_GridRowSelected(object sender, GridRowSelectedEventArgs e)
		{
			MultiButton button = _dialogAISFilterByType.DialogMenu.GetButton("MainPanel", "btnAISFilterByTypeEnabled");

			if (_dialogAISFilterByType.GridSelectedRowCodes().Length == 0)
			{
				button.AdditionalButtonText = string.Empty;
				button.State = ButtonState.Inactive;
				return;
			}

			button.State = ButtonState.Active;
			string sOnOff = _dialogAISFilterByType.GridGetCellText(e.SelectedRowIndex, 1);
			bool bOnOff = (sOnOff == LT.Get("Yes"));
			MultiButton.SetOnOff(button, bOnOff);
		}

		private void DoAISClearTrackingHistory(object sender, MultiChangedEventArgs e)
		{
		}

		private void DoAISTrackingHistoryOn(object sender, MultiChangedEventArgs e)
		{
		}

		/// <summary>
		/// Details are shown only when AIS is enabled, at least one object exists and the selected
		/// key still finds a ship. Otherwise the dialog is neither filled nor opened. It uses
		/// _dialogAISDetails directly, so DialogAISDetails must have been read first.
		/// </summary>
		private void DoAISObjectDetails(object sender, MultiChangedEventArgs e)
		{
			AISHandler aisHandler = SharedModuleManager.AISHandler;

			if (aisHandler.Enabled && (aisHandler.AISObjectsCount > 0))
			{
				string mmsi = aisHandler.SelectedAISSourceKey;
				AISRemoteShipInfo ship = aisHandler.Find(mmsi);
				if (ship != null)
				{
					// The ship is rendered through AISFormatProvider using the "aislong" format,
					// and the result is the whole text placed in the dialog.
					string contentText = String.Format(new AISFormatProvider(), "{0:aislong}", ship);

					// A new browser control is made on every request and replaces the dialog's
					// previous content.
					PlainTextBrowser text = new PlainTextBrowser();
					_dialogAISDetails.SetAppControl(text);
					text.SetText(contentText);

					// populate details and show dialog
					OnDialogOpen(new DialogOpenEventArgs(_dialogAISDetails.Key));
				}
				else
				{
					// the ship has disappeared
					// just leave the contents as they are
				}
			}
		}

		/// <summary>
		/// The sort name comes from the pressed menu item's DomainData. Enum.Parse is
		/// case-sensitive here and throws ArgumentException for a name that is not an AISDataSort
		/// member. The list is then rebuilt so the new order shows at once.
		/// </summary>
		private void DoAISSortBy(object sender, MultiChangedEventArgs e)
		{
			AISHandler aisHandler = SharedModuleManager.AISHandler;
			aisHandler.ShipListSortBy = (AISDataSort)Enum.Parse(typeof(AISDataSort), e.EventTemplate.DomainData);

			// now repopulate list using new sort order
			_dialogAISList.UpdateAISList(aisHandler.GetSortedAISSourcesStrings(), aisHandler.SelectedAISSourceKey);
		}

		private void DoFindAISSourceOnChart(object sender, MultiChangedEventArgs e)
		{
		}

		/// <summary>
		/// Messages are cleared on the handler first, then the list is redrawn from the now-emptied
		/// source with the current selected key.
		/// </summary>
		private void DoAISMsgsClear(object sender, MultiChangedEventArgs e)
		{
			AISHandler aisHandler = SharedModuleManager.AISHandler;
			aisHandler.ClearMessages();

			// now repopulate list
			_dialogAISMessagesList.UpdateAISList(aisHandler.GetSortedAISMessagesStrings(), aisHandler.SelectedAISMsgKey);
		}

		/// <summary>
		/// Same conditions as DoAISObjectDetails, but for the selected safety message. This one
		/// also calls Show on the detail dialog itself before raising DialogOpen.
		/// </summary>
		private void DoAISMsgDetails(object sender, MultiChangedEventArgs e)
		{
			if (_dialogAISMessagesList == null)
			{   // for some reason the dialog hasn't been created?
				return;
			}
			AISHandler aisHandler = SharedModuleManager.AISHandler;

			if (aisHandler.Enabled && (aisHandler.AISMsgCount > 0))
			{
				AISSafetyMessage msg = aisHandler.GetMessage(aisHandler.SelectedAISMsgKey);
				if (msg != null)
				{
					string contentText = String.Format(new AISFormatProvider(), "{0:aislong}", msg);

					PlainTextBrowser text = new PlainTextBrowser();
					_dialogAISMsgDetails.SetAppControl(text);
					text.SetText(contentText);

					// populate details and show dialog
					_dialogAISMsgDetails.Show();
					OnDialogOpen(new DialogOpenEventArgs(_dialogAISMsgDetails.Key));
				}
				else
				{
					// the msg has disappeared
					// just leave the contents as they are
				}
			}
		}

		/// <summary>
		/// Same as DoAISSortBy, but parses DomainData as an AISMessageSort and stores it as the
		/// safety message order.
		/// </summary>
		private void DoAISMsgsSortBy(object sender, MultiChangedEventArgs e)
		{
			AISHandler aisHandler = SharedModuleManager.AISHandler;
			aisHandler.SafetyMessagesListSortBy = (AISMessageSort)Enum.Parse(typeof(AISMessageSort), e.EventTemplate.DomainData);

			// now repopulate list using new sort order
			_dialogAISMessagesList.UpdateAISList(aisHandler.GetSortedAISMessagesStrings(), aisHandler.SelectedAISMsgKey);
		}

		private void DoFindAISMsgsOnChart(object sender, MultiChangedEventArgs e)
		{

		}

		/// <summary>
		/// Each Return handler reports its own dialog's Key as closed; the dialog field must exist,
		/// or reading Key throws.
		/// </summary>
		private void ReturnAISListDialog(object sender, MultiChangedEventArgs e)
		{
			OnDialogClosed(new DialogClosedEventArgs(_dialogAISList.Key));
		}

		private void ReturnAISMessagesListDialog(object sender, MultiChangedEventArgs e)
		{
			OnDialogClosed(new DialogClosedEventArgs(_dialogAISMessagesList.Key));
		}
		private void ReturnAISDetailsDialog(object sender, MultiChangedEventArgs e)
		{
			OnDialogClosed(new DialogClosedEventArgs(_dialogAISDetails.Key));
		}

		private void ReturnAISMsgDetailsDialog(object sender, MultiChangedEventArgs e)
		{
			OnDialogClosed(new DialogClosedEventArgs(_dialogAISMsgDetails.Key));
		}

		/// <summary>
		/// Brings the sort-by button in line with the handler's current order. It needs
		/// _dialogAISList to exist, so it only works after DialogAISList has been read.
		/// </summary>
		public void SetAISListDialogButtons()
		{
			MultiButton button = _dialogAISList.DialogMenu.GetButton("MainPanel", "btnSortBy");
			MultiButton.SetValue(button, SharedModuleManager.AISHandler.ShipListSortBy.ToString());
		}

		/// <summary>
		/// The same sync for the messages list, using the safety message sort order.
		/// </summary>
		public void SetAISMessagesListDialogButtons()
		{
			MultiButton button = _dialogAISMessagesList.DialogMenu.GetButton("MainPanel", "btnSortBy");
			MultiButton.SetValue(button, SharedModuleManager.AISHandler.SafetyMessagesListSortBy.ToString());
		}

		/// <summary>
		/// Locking on the grid stops two selection callbacks from the same grid interleaving. Only
		/// a selection changes the key; a deselection leaves the previously selected source key in
		/// place.
		/// </summary>
		private void _dialogAISList_GridRowSelected(object sender, GridRowSelectedEventArgs e)
		{
			lock (sender)
			{
				if (e.Selected)
				{
					SharedModuleManager.AISHandler.SelectedAISSourceKey = e.SelectedRowCode;
				}
			}
		}
		/// <summary>
		/// Same as the sources list: only a selection updates the selected message key that
		/// DoAISMsgDetails later reads.
		/// </summary>
		private void _dialogAISMessagesList_GridRowSelected(object sender, GridRowSelectedEventArgs e)
		{
			lock (sender)
			{
				if (e.Selected)
				{
					SharedModuleManager.AISHandler.SelectedAISMsgKey = e.SelectedRowCode;
				}
			}
		}
		#endregion AIS

		#endregion Setup

		#region NAV methods

		/// <summary>
		/// ItemValue "0" chooses degrees and minutes, and "1" chooses decimal degrees. The format
		/// event is published first, then the three cache names are updated. Any other ItemValue
		/// publishes no format event and passes empty names to the cache.
		/// </summary>
		public void PositionFormat_ItemSelected(object sender, NavListboxItemSelectedArgs e)
		{
			try
			{
				string positionParamCode = string.Empty;
				string latitudeParamCode = string.Empty;
				string longitudeParamCode = string.Empty;

				switch (e.ItemValue)
				{
					case "0":
						positionParamCode = "Position DegMins";
						latitudeParamCode = "Latitude DegMins";
						longitudeParamCode = "Longitude DegMins";

						EventMediatorFacade.Publish(new NavigationPositionFormatChangedEventArgs(PositionFormat.DegreesMinutes));
						break;
					case "1":
						positionParamCode = "Position Dec";
						latitudeParamCode = "Latitude Dec";
						longitudeParamCode = "Longitude Dec";

						EventMediatorFacade.Publish(new NavigationPositionFormatChangedEventArgs(PositionFormat.DecimalDegrees));
						break;
				}

				int positionColumnID = 0;
				int latitudeColumnID = 0;
				int longitudeColumnID = 0;

				// If any of the three cache updates throws, the exception is reported and the
				// method returns. In that case no unit-format events are published, even for
				// updates that already succeeded.
				try
				{
					positionColumnID = (Int32)DataCache.Instance.AccessDataCache(new UpdateUnitsCacheAccessor("Position", positionParamCode));
					latitudeColumnID = (Int32)DataCache.Instance.AccessDataCache(new UpdateUnitsCacheAccessor("Latitude", latitudeParamCode));
					longitudeColumnID = (Int32)DataCache.Instance.AccessDataCache(new UpdateUnitsCacheAccessor("Longitude", longitudeParamCode));
				}
				catch (Exception ex)
				{
					ExceptionManager.Publish(ex);
					return;
				}

				// Publish event so other applications can update their group members
				if (positionColumnID != 0)
				{
					EventMediatorFacade.Publish(new UnitFormatChangedEventArgs("Position", positionColumnID));
				}

				if (latitudeColumnID != 0)
				{
					EventMediatorFacade.Publish(new UnitFormatChangedEventArgs("Latitude", latitudeColumnID));
				}

				if (longitudeColumnID != 0)
				{
					EventMediatorFacade.Publish(new UnitFormatChangedEventArgs("Longitude", longitudeColumnID));
				}
			}
			catch { }
		}

		/// <summary>
		/// The text goes through Convert.ToDecimal first, so fractions are accepted and then
		/// rounded to even by Convert.ToInt32. For example, "12.6" stores 13 and "12.5" stores 12.
		/// Unparseable text reverts the box to the stored value.
		/// </summary>
		public void PredictorLength_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			Torrimex.Navsuite.Common.UI.NavNumericBox navNumericBox = (Torrimex.Navsuite.Common.UI.NavNumericBox)sender;

			try
			{
				GlobalProperties.Instance.NavigationPredictorLength = Convert.ToInt32(Convert.ToDecimal(e.NewContent));
			}
			catch
			{
				navNumericBox.Content = GlobalProperties.Instance.NavigationPredictorLength.ToString();
			}
		}

		/// <summary>
		/// Same decimal-then-round path as PredictorLength_Changed, storing a whole look-ahead
		/// distance.
		/// </summary>
		public void LookAheadDistance_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			Torrimex.Navsuite.Common.UI.NavNumericBox navNumericBox = (Torrimex.Navsuite.Common.UI.NavNumericBox)sender;

			try
			{
				GlobalProperties.Instance.NavigationLookAheadDistance = Convert.ToInt32(Convert.ToDecimal(e.NewContent));
			}
			catch
			{
				navNumericBox.Content = GlobalProperties.Instance.NavigationLookAheadDistance.ToString();
			}
		}

		/// <summary>
		/// Same decimal-then-round path, storing the centre circle value.
		/// </summary>
		public void CentreCircle_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			Torrimex.Navsuite.Common.UI.NavNumericBox navNumericBox = (Torrimex.Navsuite.Common.UI.NavNumericBox)sender;

			try
			{
				GlobalProperties.Instance.NavigationCenterCircleToUpdate = Convert.ToInt32(Convert.ToDecimal(e.NewContent));
			}
			catch
			{
				navNumericBox.Content = GlobalProperties.Instance.NavigationCenterCircleToUpdate.ToString();
			}
		}

		/// <summary>
		/// Only the display unit "Rad" is read as radians; every other unit name is taken as
		/// degrees.
		/// </summary>
		public void AngleDelay_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			double decVal = 0.0;
			if (double.TryParse(e.NewContent, System.Globalization.NumberStyles.Float, LT.NumberFmt, out decVal))
			{
				Angle AngleDelay = Angle.Zero;
				string bearingString = _Fmt.GetUnitInfo("Bearing").CurrentDisplayUnit;
				switch (bearingString) { case "Rad": AngleDelay = Angle.Rad(decVal); break; default: AngleDelay = Angle.Deg(decVal); break; }
				GlobalProperties.Instance.NavigationAngleDelay = AngleDelay;
			}
		}

		/// <summary>
		/// The number is read in the current large-distance unit. An unrecognised unit name stores
		/// Distance.Zero rather than leaving the old value.
		/// </summary>
		public void WaypointArrivalDistance_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			double decVal = 0.0;
			if (double.TryParse(e.NewContent, System.Globalization.NumberStyles.Float, LT.NumberFmt, out decVal))
			{
				Distance WpArrivalDistance = Distance.Zero;
				string distanceString = _Fmt.GetUnitInfo("DistanceLarge").CurrentDisplayUnit;
				switch (distanceString)
				{
					case "Miles": WpArrivalDistance = Distance.SM(decVal); break;
					case "Kilometers": WpArrivalDistance = Distance.KM(decVal); break;
					case "NauticalMiles": WpArrivalDistance = Distance.NM(decVal); break;
				}
				GlobalProperties.Instance.NavigationWaypointArrivalDistance = WpArrivalDistance;
			}
		}

		public void EndOfRoute_StateChanged(object sender, NavListboxItemSelectedArgs e)
		{
			// Not wrapped in try, so non-numeric ItemValue throws out of the handler.
			GlobalProperties.Instance.NavigationAtEndOfRoute = (AtEndOfRoute)Convert.ToInt16(e.ItemValue);
		}

		public void PhantomLoran_StateChanged(object sender, NavCheckBoxStateChangedArgs e)
		{
			GlobalProperties.Instance.NavigationPhantomLoran = e.NewState;
		}

		#region GRI
		/// <summary>
		/// OK is active while at least one row is selected. CloseGRIDialog forces it back to
		/// inactive.
		/// </summary>
		private void _dialogGroupRepetitionInterval_GridRowSelected(object sender, GridRowSelectedEventArgs e)
		{
			MultiButton button = _dialogGroupRepetitionInterval.DialogMenu.GetButton("btnOK");
			button.State = e.NumRowsSelected > 0 ? ButtonState.Active : ButtonState.Inactive;
		}

		/// <summary>
		/// Each row's code is its position as a string from "0" to "17", and that code is what
		/// SelectGroupRepetitionInterval stores. The cell text is a number followed by a translated
		/// region name. Rows with the same number stay distinct because their codes differ.
		/// </summary>
		private void PopulateGridRepetitionInterval()
		{
			string[] row;

			row = new string[1] { "4990 " + LT.Get("Central Pacific") };
			_dialogGroupRepetitionInterval.GridAddRow("0", row);

			row = new string[1] { "5930 " + LT.Get("Canadian East") };
			_dialogGroupRepetitionInterval.GridAddRow("1", row);

			row = new string[1] { "5990 " + LT.Get("Canadian West") };
			_dialogGroupRepetitionInterval.GridAddRow("2", row);

			row = new string[1] { "7170 " + LT.Get("Southern Saudi Arabia") };
			_dialogGroupRepetitionInterval.GridAddRow("3", row);

			row = new string[1] { "7930 " + LT.Get("Labrador Sea") };
			_dialogGroupRepetitionInterval.GridAddRow("4", row);

			row = new string[1] { "7960 " + LT.Get("Gulf of Alaska") };
			_dialogGroupRepetitionInterval.GridAddRow("5", row);

			row = new string[1] { "7970 " + LT.Get("Norwegian Sea") };
			_dialogGroupRepetitionInterval.GridAddRow("6", row);

			row = new string[1] { "7980 " + LT.Get("Southeast USA") };
			_dialogGroupRepetitionInterval.GridAddRow("7", row);

			row = new string[1] { "7990 " + LT.Get("Mediterranean") };
			_dialogGroupRepetitionInterval.GridAddRow("8", row);

			row = new string[1] { "8000 " + LT.Get("Chayka Western") };
			_dialogGroupRepetitionInterval.GridAddRow("9", row);

			row = new string[1] { "8970 " + LT.Get("Great Lakes") };
			_dialogGroupRepetitionInterval.GridAddRow("10", row);

			row = new string[1] { "8990 " + LT.Get("Northeast Saudi Arabia") };
			_dialogGroupRepetitionInterval.GridAddRow("11", row);

			row = new string[1] { "8990 " + LT.Get("Northwest Saudi Arabia") };
			_dialogGroupRepetitionInterval.GridAddRow("12", row);

			row = new string[1] { "9940 " + LT.Get("USA West Coast") };
			_dialogGroupRepetitionInterval.GridAddRow("13", row);

			row = new string[1] { "9960 " + LT.Get("Northeast USA") };
			_dialogGroupRepetitionInterval.GridAddRow("14", row);

			row = new string[1] { "9970 " + LT.Get("Northwest Pacific") };
			_dialogGroupRepetitionInterval.GridAddRow("15", row);

			row = new string[1] { "9980 " + LT.Get("Icelandic") };
			_dialogGroupRepetitionInterval.GridAddRow("16", row);

			row = new string[1] { "9990 " + LT.Get("North Pacific") };
			_dialogGroupRepetitionInterval.GridAddRow("17", row);

			_dialogGroupRepetitionInterval.GridScrollToTop();
		}
		#endregion GRI

		public void TDs_ItemSelected(object sender, NavListboxItemSelectedArgs e)
		{
			// The raw ItemValue string is stored with no conversion.
			GlobalProperties.Instance.NavigationTDs = e.ItemValue;
		}
		public void gri_ItemSelected(object sender, NavListboxItemSelectedArgs e)
		{
			// A second way to set the same NavigationGRIIndex that the GRI dialog writes, here
			// from a list box value.
			GlobalProperties.Instance.NavigationGRIIndex = Convert.ToInt16(e.ItemValue);
		}
		#endregion NAV methods

		public void DefaultEventMarkIcon_ItemSelected(object sender, Torrimex.Navsuite.Common.UI.ImageSelectedEventArgs e)
		{
			try
			{
				// The icon is stored as the selected image key together with the chosen color; any
				// failure is swallowed.
				GlobalProperties.Instance.ChartingDefaultEventMarkIcon = new IconDescriptor(e.SelectedImageKey, e.SelectedColor);
			}
			catch { }
		}

		public void DefaultWaypointIcon_ItemSelected(object sender, Torrimex.Navsuite.Common.UI.ImageSelectedEventArgs e)
		{
			try
			{
				GlobalProperties.Instance.ChartingDefaultWaypointIcon = new IconDescriptor(e.SelectedImageKey, e.SelectedColor);
			}
			catch { }
		}
		public void GuardZoneSoundWarning_StateChanged(object sender, NavCheckBoxStateChangedArgs e)
		{
			GlobalProperties.Instance.ChartingSoundWarning = e.NewState;
		}
		public void GuardZoneHighlightDanger_StateChanged(object sender, NavCheckBoxStateChangedArgs e)
		{
			GlobalProperties.Instance.ChartingHighlightDanger = e.NewState;
		}
		public void GuardZoneAngle_ItemSelected(object sender, NavListboxItemSelectedArgs e)
		{
			try
			{
				// A non-numeric angle is swallowed and the old angle kept.
				GlobalProperties.Instance.ChartingGuardZoneAngle = Convert.ToInt32(e.ItemValue);
			}
			catch { }
		}
		/// <summary>
		/// Same decimal-then-round-to-even path as the navigation numeric boxes, reverting the box
		/// on failure.
		/// </summary>
		public void GuardZonePredictionTime_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			Torrimex.Navsuite.Common.UI.NavNumericBox navNumericBox = (Torrimex.Navsuite.Common.UI.NavNumericBox)sender;

			try
			{
				GlobalProperties.Instance.ChartingGuardZonePredictionTime = Convert.ToInt32(Convert.ToDecimal(e.NewContent));
			}
			catch
			{
				navNumericBox.Content = GlobalProperties.Instance.ChartingGuardZonePredictionTime.ToString();
			}
		}
		/// <summary>
		/// Read in the current depth unit. An unrecognised unit name stores Depth.Zero.
		/// </summary>
		public void ChartDeepContour_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			double decVal = 0.0;
			if (double.TryParse(e.NewContent, System.Globalization.NumberStyles.Float, LT.NumberFmt, out decVal))
			{
				Depth ChartDeepSafetyContour = Depth.Zero;
				string depthString = _Fmt.GetUnitInfo("Depth").CurrentDisplayUnit;
				switch (depthString)
				{
					case "Fathoms": ChartDeepSafetyContour = Depth.Fathoms(decVal); break;
					case "Meters": ChartDeepSafetyContour = Depth.Meters(decVal); break;
					case "Feet": ChartDeepSafetyContour = Depth.Feet(decVal); break;
				}
				GlobalProperties.Instance.ChartingDeepContour = ChartDeepSafetyContour;
			}
		}
		/// <summary>
		/// After storing, the new contour is compared in meters with the stored draft. For example,
		/// a 2 m contour with a 2 m draft raises SafeDepthLessThanDraft, because the test is at or
		/// below.
		/// </summary>
		public void ChartSafetyContour_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			double decVal = 0.0;
			if (double.TryParse(e.NewContent, System.Globalization.NumberStyles.Float, LT.NumberFmt, out decVal))
			{
				Depth ChartSafetyContour = Depth.Zero;
				string depthString = _Fmt.GetUnitInfo("Depth").CurrentDisplayUnit;
				switch (depthString)
				{
					case "Fathoms": ChartSafetyContour = Depth.Fathoms(decVal); break;
					case "Meters": ChartSafetyContour = Depth.Meters(decVal); break;
					case "Feet": ChartSafetyContour = Depth.Feet(decVal); break;
				}
				GlobalProperties.Instance.ChartingSafetyContour = ChartSafetyContour;

				if (GlobalProperties.Instance.ChartingSafetyContour.InMeters <= GlobalProperties.Instance.VesselStatisticsDraft.InMeters)
				{
					OnSafeDepthLessThanDraft();
				}
			}
		}

		public void ChartRadarOverscan_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			NavTextBox navTextBox = (NavTextBox)sender;

			try
			{
				// Same revert-on-failure pattern as the other integer text boxes; no range is
				// checked here, unlike RadarOverscan_Changed.
				GlobalProperties.Instance.ChartingRadarOverscan = Convert.ToInt32(e.NewContent);
			}
			catch
			{
				navTextBox.Content = GlobalProperties.Instance.ChartingRadarOverscan.ToString();
			}
		}
		public void RecordVesselTracks_StateChanged(object sender, NavCheckBoxStateChangedArgs e)
		{
			// Tracking is started or stopped by a command on the data cache server; no local
			// property records the check box state.
			DataCacheServerFacade.ExecuteCommand(new TrackCmd(e.NewState ? TrackAction.StartTracking : TrackAction.StopTracking));
		}
		/// <summary>
		/// Uses the small-distance unit (Feet, Yards or Meters), unlike the other distance boxes.
		/// An unknown unit name stores Distance.Zero.
		/// </summary>
		public void CrossTrackChange_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			double decVal = 0.0;
			if (double.TryParse(e.NewContent, System.Globalization.NumberStyles.Float, LT.NumberFmt, out decVal))
			{
				Distance TracksCrossTrack = Distance.Zero;
				string distanceString = _Fmt.GetUnitInfo("DistanceSmall").CurrentDisplayUnit;
				switch (distanceString)
				{
					case "Feet": TracksCrossTrack = Distance.Feet(decVal); break;
					case "Yards": TracksCrossTrack = Distance.Yards(decVal); break;
					case "Meters": TracksCrossTrack = Distance.Meters(decVal); break;
				}
				GlobalProperties.Instance.TracksCrossTrack = TracksCrossTrack;
			}
		}

		/// <summary>
		/// Uses the large-distance unit, read the same way as the waypoint arrival distance.
		/// </summary>
		public void DistanceToCreateTrackPoint_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			double decVal = 0.0;
			if (double.TryParse(e.NewContent, System.Globalization.NumberStyles.Float, LT.NumberFmt, out decVal))
			{
				Distance TracksDistanceToCreatePoints = Distance.Zero;
				string distanceString = _Fmt.GetUnitInfo("DistanceLarge").CurrentDisplayUnit;
				switch (distanceString)
				{
					case "Miles": TracksDistanceToCreatePoints = Distance.SM(decVal); break;
					case "Kilometers": TracksDistanceToCreatePoints = Distance.KM(decVal); break;
					case "NauticalMiles": TracksDistanceToCreatePoints = Distance.NM(decVal); break;
				}
				GlobalProperties.Instance.TracksDistanceToCreate = TracksDistanceToCreatePoints;
			}
		}
		/// <summary>
		/// Unlike the NavNumericBox handlers that go through Convert.ToDecimal, this converts
		/// straight to Int32, so fractional text reverts the box instead of being rounded.
		/// </summary>
		public void MaxTrackPoints_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			Torrimex.Navsuite.Common.UI.NavNumericBox navNumericBox = (Torrimex.Navsuite.Common.UI.NavNumericBox)sender;

			try
			{
				GlobalProperties.Instance.TracksMaxTrackPoints = Convert.ToInt32(e.NewContent);
			}
			catch
			{
				navNumericBox.Content = GlobalProperties.Instance.TracksMaxTrackPoints.ToString();
			}
		}
		/// <summary>
		/// The same ItemValue is converted twice. The radar handler is set first, through UInt16,
		/// and then the global property, through Int16. A failure at either step is swallowed.
		/// </summary>
		public void RadarScannerType_ItemSelected(object sender, NavListboxItemSelectedArgs e)
		{
			try
			{
				SharedModuleManager.RadarHandler.ScanerType =
					(RadarScannerEnum)Convert.ToUInt16(e.ItemValue);
				GlobalProperties.Instance.RadarScannerType =
					(ScannerType)Convert.ToInt16(e.ItemValue);
			}
			catch { }
		}
		/// <summary>
		/// Unknown unit names fall to feet here, not to zero. The radar handler receives the height
		/// as whole thousandths of a meter. For example, 3.5 m becomes 3500. The global property
		/// keeps the Distance value.
		/// </summary>
		public void RadarAntennaHeight_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			double decVal = 0.0;
			if (double.TryParse(e.NewContent, System.Globalization.NumberStyles.Float, LT.NumberFmt, out decVal))
			{
				Distance AntennaHeightDistance;
				string distanceString = _Fmt.GetUnitInfo("DistanceSmall").CurrentDisplayUnit;
				switch (distanceString)
				{
					case "Yards": AntennaHeightDistance = Distance.Yards(decVal); break;
					case "Meters": AntennaHeightDistance = Distance.Meters(decVal); break;
					default: AntennaHeightDistance = Distance.Feet(decVal); break;
				}

				SharedModuleManager.RadarHandler.AntennaHeight = Convert.ToInt32(AntennaHeightDistance.InMeters * 1000);
				GlobalProperties.Instance.RadarAntennaHeight = AntennaHeightDistance;
			}
		}
		public void RadarRangeOffset_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			try
			{
				// The handler is updated before the global property. Non-numeric text changes
				// neither, and the box is not reverted.
				int value = Convert.ToInt32(e.NewContent);
				SharedModuleManager.RadarHandler.ZeroRangeOffset = value;
				GlobalProperties.Instance.RadarRangeOffset = value;
			}
			catch { }
		}
		/// <summary>
		/// Read in degrees unless the bearing unit is "Rad". The radar handler gets tenths of a
		/// degree, so 45.5 degrees becomes 455.
		/// </summary>
		public void RadarOpenArrayParking_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			double decVal = 0.0;
			if (double.TryParse(e.NewContent, System.Globalization.NumberStyles.Float, LT.NumberFmt, out decVal))
			{
				Angle OpenArrayParkingAngle;
				string bearingString = _Fmt.GetUnitInfo("Bearing").CurrentDisplayUnit;
				switch (bearingString) { case "Rad": OpenArrayParkingAngle = Angle.Rad(decVal); break; default: OpenArrayParkingAngle = Angle.Deg(decVal); break; }

				SharedModuleManager.RadarHandler.ParkPosition = Convert.ToInt32(OpenArrayParkingAngle.InDeg * 10);
				GlobalProperties.Instance.RadarOpenArrayParkingAngle = OpenArrayParkingAngle;
			}
		}
		public void RadarPowerOnAction_ItemSelected(object sender, NavListboxItemSelectedArgs e)
		{
			try
			{
				GlobalProperties.Instance.RadarPowerOnAction = (PowerOnAction)Convert.ToInt16(e.ItemValue);
			}
			catch { }
		}
		/// <summary>
		/// Only 0 to 4095 is accepted. Convert.ToUInt16 already throws for negative or non-numeric
		/// text, which reaches the catch. A number above 4095 reaches the else branch. Both paths
		/// restore the stored value to the box.
		/// </summary>
		public void RadarZeroAzimuth_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			NavTextBox navTextBox = (NavTextBox)sender;

			try
			{
				UInt16 value = Convert.ToUInt16(e.NewContent);

				if (value >= 0 && value <= 4095)
				{
					GlobalProperties.Instance.RadarZeroAzimuth = value;
					SharedModuleManager.RadarHandler.ZeroBearingOffset = value;
				}
				else
				{
					navTextBox.Content = GlobalProperties.Instance.RadarZeroAzimuth.ToString();
				}
			}
			catch
			{
				navTextBox.Content = GlobalProperties.Instance.RadarZeroAzimuth.ToString();
			}
		}

		/// <summary>
		/// Accepted range is 100 to 150. For example, 99 or 151 reverts the box and leaves the
		/// stored overscan unchanged.
		/// </summary>
		public void RadarOverscan_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			NavTextBox navTextBox = (NavTextBox)sender;

			try
			{
				int value = Convert.ToInt32(e.NewContent);

				if (value >= 100 && value <= 150)
				{
					GlobalProperties.Instance.RadarOverscan = value;
				}
				else
				{
					navTextBox.Content = GlobalProperties.Instance.RadarOverscan.ToString();
				}
			}
			catch
			{
				navTextBox.Content = GlobalProperties.Instance.RadarOverscan.ToString();
			}
		}

		/// <summary>
		/// Accepted range is 0 to 50; anything else, or any unparseable text, reverts the box.
		/// </summary>
		public void RadarTargetStretchMinRadius_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			NavTextBox navTextBox = (NavTextBox)sender;

			try
			{
				int value = Convert.ToInt32(e.NewContent);

				if (value >= 0 && value <= 50)
				{
					GlobalProperties.Instance.RadarTargetStretchMinRadius = value;
				}
				else
				{
					navTextBox.Content = GlobalProperties.Instance.RadarTargetStretchMinRadius.ToString();
				}
			}
			catch
			{
				navTextBox.Content = GlobalProperties.Instance.RadarTargetStretchMinRadius.ToString();
			}
		}

		/// <summary>
		/// Accepted range is 1 to 3, so 0 is rejected here even though the other stretch settings
		/// allow it.
		/// </summary>
		public void RadarTargetPixelStretchSize_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			NavTextBox navTextBox = (NavTextBox)sender;

			try
			{
				int value = Convert.ToInt32(e.NewContent);

				if (value >= 1 && value <= 3)
				{
					GlobalProperties.Instance.RadarTargetPixelStretchSize = value;
				}
				else
				{
					navTextBox.Content = GlobalProperties.Instance.RadarTargetPixelStretchSize.ToString();
				}
			}
			catch
			{
				navTextBox.Content = GlobalProperties.Instance.RadarTargetPixelStretchSize.ToString();
			}
		}

		public void RadarTargetStretchEnabled_StateChanged(object sender, NavCheckBoxStateChangedArgs e)
		{
			GlobalProperties.Instance.RadarTargetStretchEnabled = e.NewState;
		}

		/// <summary>
		/// Accepted range is 0 to 15; out-of-range or bad text reverts the box.
		/// </summary>
		public void RadarTargetStretchSignalThreshold_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			NavTextBox navTextBox = (NavTextBox)sender;

			try
			{
				int value = Convert.ToInt32(e.NewContent);

				if (value >= 0 && value <= 15)
				{
					GlobalProperties.Instance.RadarTargetStretchSignalThreshold = value;
				}
				else
				{
					navTextBox.Content = GlobalProperties.Instance.RadarTargetStretchSignalThreshold.ToString();
				}
			}
			catch
			{
				navTextBox.Content = GlobalProperties.Instance.RadarTargetStretchSignalThreshold.ToString();
			}
		}

		public void SounderRecieveFilter_ItemChanged(object sender, NavListboxItemSelectedArgs e)
		{
			try
			{
				GlobalProperties.Instance.SounderRecieveFilter =
					(SounderRecieveFilterEnum)Convert.ToInt16(e.ItemValue);
			}
			catch { }
		}
		/// <summary>
		/// The new offset starts as the stored one, so an unknown unit name sends and keeps the old
		/// value. The offset is sent to the model server in meters, and it is stored locally only
		/// if that command succeeds.
		/// </summary>
		public void KeelOffset_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			double decVal = 0.0;
			if (double.TryParse(e.NewContent, System.Globalization.NumberStyles.Float, LT.NumberFmt, out decVal))
			{
				Depth KeelOffsetDepth = GlobalProperties.Instance.SounderKeelOffset;
				string depthString = _Fmt.GetUnitInfo("Depth").CurrentDisplayUnit;
				switch (depthString)
				{
					case "Fathoms": KeelOffsetDepth = Depth.Fathoms(decVal); break;
					case "Meters": KeelOffsetDepth = Depth.Meters(decVal); break;
					case "Feet": KeelOffsetDepth = Depth.Feet(decVal); break;
				}

				// IMPORTANT: we should only update this if the server update actually worked.

				var cmd = new UpdateConstantChannelCmd("Const.TransducerOffset", KeelOffsetDepth.InMeters);
				System.Exception setException;
				Torrimex.Navsuite.ModelServer.ModelServerFacade.TryExecuteCommand(cmd, out setException);

				if (setException == null)
				{   // everything's okay, persist the value
					GlobalProperties.Instance.SounderKeelOffset = KeelOffsetDepth;
				}
				else
				{   // restore the old value to the UI
					NavTextBox navTextBox = (NavTextBox)sender;
					// use target control unit string...because the unit will change if we just use current UI display
					navTextBox.Content = String.Format(NauticalFormatProvider.Instance, "{0:ns.Depth.+u[0.00]}", GlobalProperties.Instance.SounderKeelOffset);
				}
			}
		}
		/// <summary>
		/// A Fahrenheit entry is divided by 1.8 without subtracting 32, because it is an offset
		/// rather than a temperature. For example, 9 DegF becomes 5. Any other display unit is
		/// stored as typed.
		/// </summary>
		public void WaterTemperatureOffset_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			double decVal = 0.0;
			if (double.TryParse(e.NewContent, System.Globalization.NumberStyles.Float, LT.NumberFmt, out decVal))
			{
				if (_Fmt.GetUnitInfo("Temperature").CurrentDisplayUnit == "DegF")
				{
					decVal /= 1.8;
				}
				GlobalProperties.Instance.SounderWaterTemperatureOffset = decVal;
			}
		}
		public void WaterTemperatureFilter_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			double decVal = 0.0;
			if (double.TryParse(e.NewContent, System.Globalization.NumberStyles.Float, LT.NumberFmt, out decVal))
			{
				// Stored as the parsed double with no unit conversion.
				GlobalProperties.Instance.SounderWaterTemperatureFilter = decVal;
			}
		}
		/// <summary>
		/// Converted from the current speed display unit. An unrecognised unit name stores
		/// Speed.Zero.
		/// </summary>
		public void SounderSpeedOffset_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			Torrimex.Navsuite.Common.UI.NavNumericBox navNumericBox = (Torrimex.Navsuite.Common.UI.NavNumericBox)sender;
			double decVal = 0.0;
			if (double.TryParse(e.NewContent, System.Globalization.NumberStyles.Float, LT.NumberFmt, out decVal))
			{
				Speed SounderSpeedOffsetVal = Speed.Zero;
				string speedString = _Fmt.GetUnitInfo("Speed").CurrentDisplayUnit;
				switch (speedString)
				{
					case "KPH": SounderSpeedOffsetVal = Speed.KPH(decVal); break;
					case "MPH": SounderSpeedOffsetVal = Speed.MilesPerHour(decVal); break;
					case "Knots": SounderSpeedOffsetVal = Speed.Knots(decVal); break;
				}
				GlobalProperties.Instance.SounderSpeedOffset = SounderSpeedOffsetVal;
			}
		}
		/// <summary>
		/// Same conversion as SounderSpeedOffset_Changed, stored as the speed filter.
		/// </summary>
		public void SounderSpeedFilter_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			Torrimex.Navsuite.Common.UI.NavNumericBox navNumericBox = (Torrimex.Navsuite.Common.UI.NavNumericBox)sender;
			double decVal = 0.0;
			if (double.TryParse(e.NewContent, System.Globalization.NumberStyles.Float, LT.NumberFmt, out decVal))
			{
				Speed SounderSpeedFilterVal = Speed.Zero;
				string speedString = _Fmt.GetUnitInfo("Speed").CurrentDisplayUnit;
				switch (speedString)
				{
					case "KPH": SounderSpeedFilterVal = Speed.KPH(decVal); break;
					case "MPH": SounderSpeedFilterVal = Speed.MilesPerHour(decVal); break;
					case "Knots": SounderSpeedFilterVal = Speed.Knots(decVal); break;
				}
				GlobalProperties.Instance.SounderSpeedFilter = SounderSpeedFilterVal;
			}
		}
		public void SmartCraftData_StateChanged(object sender, NavCheckBoxStateChangedArgs e)
		{
			GlobalProperties.Instance.SmartCraftData = e.NewState;
		}
		public void NumberOfEngines_ItemSelected(object sender, NavListboxItemSelectedArgs e)
		{
			try
			{
				// Stored as an Int16; non-numeric text is swallowed.
				GlobalProperties.Instance.SmartCraftNumberOfEngines = Convert.ToInt16(e.ItemValue);
			}
			catch { }
		}

		public void SpeedInput_ItemSelected(object sender, NavListboxItemSelectedArgs e)
		{
			try
			{
				GlobalProperties.Instance.SmartCraftSpeedInput = (Torrimex.Navsuite.Common.SpeedInput)Convert.ToInt16(e.ItemValue);
			}
			catch { }
		}


		public void ResetCalibrationsClicked(object sender, EventArgs e)
		{
		}

		#region Entertainment
		public void RecordCDQuality_ItemSelected(object sender, NavListboxItemSelectedArgs e)
		{
			try
			{
				// Converted through Int32 and cast to the bitrate enum; failures keep the previous
				// setting.
				GlobalProperties.Instance.EntertainmentWMABitrate = (RecordCDBitRateSetting)Convert.ToInt32(e.ItemValue);
			}
			catch { }
		}
		public void EjectCD_StateChanged(object sender, NavCheckBoxStateChangedArgs e)
		{
			GlobalProperties.Instance.EntertainmentEjectCD = e.NewState;
		}
		#endregion



		#region Installation
		public void NMEABaudRate_ValueChanged(object sender, NavListboxItemSelectedArgs e)
		{
			// Not wrapped in try, so a non-numeric baud rate throws out of the handler before
			// anything is stored.
			GlobalProperties.Instance.InstallationNMEABaudRate = Convert.ToInt32(e.ItemValue);

			INMEACfg tempNMEACfg = new NMEACfg();
			tempNMEACfg.BaudRate = GlobalProperties.Instance.InstallationNMEABaudRate;
		}
		/// <summary>
		/// These four restriction flags go to LocalSetupProperties rather than GlobalProperties.
		/// </summary>
		public void RestrictDisplayWaypoints_StateChanged(object sender, NavCheckBoxStateChangedArgs e)
		{
			LocalSetupProperties.Instance.InstallationRestrictWaypoints = e.NewState;
		}
		public void RestrictDisplayRadar_StateChanged(object sender, NavCheckBoxStateChangedArgs e)
		{
			LocalSetupProperties.Instance.InstallationRestrictRadarRange = e.NewState;
		}
		public void RestrictDisplayAlarm_StateChanged(object sender, NavCheckBoxStateChangedArgs e)
		{
			LocalSetupProperties.Instance.InstallationRestrictDisplayAlarm = e.NewState;
		}
		public void RestrictPCAlarm_StateChanged(object sender, NavCheckBoxStateChangedArgs e)
		{
			LocalSetupProperties.Instance.InstallationRestrictPCAlarm = e.NewState;
		}
		#endregion Installation

		#region Vessel

		public void HeadingPriority_ItemSelected(object sender, NavListboxItemSelectedArgs e)
		{
			// Uses the BearingMode enum, like the autopilot mode. It has no try, so bad text
			// throws.
			GlobalProperties.Instance.HeadingPriority =
				(BearingMode)Convert.ToInt16(e.ItemValue);
		}
		/// <summary>
		/// Converted from the current speed display unit. An unknown unit name stores Speed.Zero.
		/// </summary>
		public void CruisingSpeed_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			double decVal = 0.0;
			if (double.TryParse(e.NewContent, System.Globalization.NumberStyles.Float, LT.NumberFmt, out decVal))
			{
				Speed CruisingSpeed = Speed.Zero;
				string speedString = _Fmt.GetUnitInfo("Speed").CurrentDisplayUnit;
				switch (speedString)
				{
					case "KPH": CruisingSpeed = Speed.KPH(decVal); break;
					case "MPH": CruisingSpeed = Speed.MilesPerHour(decVal); break;
					case "Knots": CruisingSpeed = Speed.Knots(decVal); break;
				}
				GlobalProperties.Instance.VesselStatisticsCruisingSpeed = CruisingSpeed;
			}
		}
		/// <summary>
		/// Works like KeelOffset_Changed: the draft is sent to the model server in meters as
		/// "Const.Draft" and stored only if the command succeeds. On failure, the box is rewritten
		/// from the stored draft.
		/// </summary>
		public void Draft_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			Torrimex.Navsuite.Common.UI.NavNumericBox navNumericBox = (Torrimex.Navsuite.Common.UI.NavNumericBox)sender;

			double decVal = 0.0;
			if (double.TryParse(e.NewContent, System.Globalization.NumberStyles.Float, LT.NumberFmt, out decVal))
			{
				Depth VesselDepth = GlobalProperties.Instance.VesselStatisticsDraft;
				string depthString = _Fmt.GetUnitInfo("Depth").CurrentDisplayUnit;
				switch (depthString)
				{
					case "Meters": VesselDepth = Depth.Meters(decVal); break;
					case "Fathoms": VesselDepth = Depth.Fathoms(decVal); break;
					case "Feet": VesselDepth = Depth.Feet(decVal); break;
				}

				// IMPORTANT: we should only update this if the server update actually worked.

				var cmd = new UpdateConstantChannelCmd("Const.Draft", VesselDepth.InMeters);
				System.Exception setException;
				Torrimex.Navsuite.ModelServer.ModelServerFacade.TryExecuteCommand(cmd, out setException);

				if (setException == null)
				{   // everything's okay, persist the value
					GlobalProperties.Instance.VesselStatisticsDraft = VesselDepth;
				}
				else
				{   // restore the old value to the UI
					// use target control unit string...because the unit will change if we just use current UI display
					navNumericBox.Content = String.Format(NauticalFormatProvider.Instance, "{0:ns.Depth.+u[0.00]}", GlobalProperties.Instance.VesselStatisticsDraft);
				}

				// The safety check runs whether or not the command succeeded. It uses the stored
				// draft, so after a failure it compares against the previous draft.
				if (GlobalProperties.Instance.ChartingSafetyContour.InMeters <= GlobalProperties.Instance.VesselStatisticsDraft.InMeters)
				{
					OnSafeDepthLessThanDraft();
				}
			}
		}
		/// <summary>
		/// Whole numbers only; any conversion or setter failure reverts the box to the stored
		/// length.
		/// </summary>
		public void Length_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			Torrimex.Navsuite.Common.UI.NavNumericBox navNumericBox = (Torrimex.Navsuite.Common.UI.NavNumericBox)sender;

			try
			{
				GlobalProperties.Instance.VesselStatisticsLength = Convert.ToInt32(e.NewContent);
			}
			catch
			{
				navNumericBox.Content = GlobalProperties.Instance.VesselStatisticsLength.ToString();
			}
		}
		/// <summary>
		/// Same as Length_Changed, applied to the beam.
		/// </summary>
		public void Beam_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			Torrimex.Navsuite.Common.UI.NavNumericBox navNumericBox = (Torrimex.Navsuite.Common.UI.NavNumericBox)sender;

			try
			{
				GlobalProperties.Instance.VesselStatisticsBeam = Convert.ToInt32(e.NewContent);
			}
			catch
			{
				navNumericBox.Content = GlobalProperties.Instance.VesselStatisticsBeam.ToString();
			}
		}

		#endregion Vessel

		#region System

		public void Language_ItemSelected(object sender, NavListboxItemSelectedArgs e)
		{
			// Passes the item's display text, not its ItemValue, as the new language.
			OnLanguageChanged(e.ItemText);
		}


		/// <summary>
		/// Switches on ItemText. Text other than "24" or "12" still publishes the twelve-hour
		/// format, but leaves both cache names empty, so no cache update runs. Local time is
		/// updated before UTC, and a failure on local returns before UTC is tried.
		/// </summary>
		public void TimeFormat_ItemSelected(object sender, NavListboxItemSelectedArgs e)
		{
			string timeLocalParamCode = string.Empty;
			string timeUTCParamCode = string.Empty;
			Torrimex.Navsuite.Common.TimeFormat tempFormat = Torrimex.Navsuite.Common.TimeFormat.TwelveHourFormat;

			switch (e.ItemText)
			{
				case "24":
					tempFormat = Torrimex.Navsuite.Common.TimeFormat.TwentyFourHourFormat;
					timeLocalParamCode = "Time (24 Local)";
					timeUTCParamCode = "Time (24 UTC)";
					break;
				case "12":
					tempFormat = Torrimex.Navsuite.Common.TimeFormat.TwelveHourFormat;
					timeLocalParamCode = "Time (12 Local)";
					timeUTCParamCode = "Time (12 UTC)";
					break;
			}

			try
			{
				EventMediatorFacade.Publish(new SystemTimeFormatChangedEventArgs(tempFormat));

				if (timeLocalParamCode != string.Empty)
				{
					const string ParameterCode = "TimeLocal";

					int columnID;
					try
					{
						columnID = (Int32)DataCache.Instance.AccessDataCache(new UpdateUnitsCacheAccessor(ParameterCode, timeLocalParamCode));
					}
					catch (Exception ex)
					{
						ExceptionManager.Publish(ex);
						return;
					}
					// Publish event so other applications can update their group members
					EventMediatorFacade.Publish(new UnitFormatChangedEventArgs(ParameterCode, columnID));
				}

				// Both codes are set together in the switch, so testing timeLocalParamCode here
				// also covers timeUTCParamCode.
				if (timeLocalParamCode != string.Empty)
				{
					const string ParameterCode = "UTC";

					int columnID;
					try
					{
						columnID = (Int32)DataCache.Instance.AccessDataCache(new UpdateUnitsCacheAccessor(ParameterCode, timeUTCParamCode));
					}
					catch (Exception ex)
					{
						ExceptionManager.Publish(ex);
						return;
					}
					// Publish event so other applications can update their group members
					EventMediatorFacade.Publish(new UnitFormatChangedEventArgs(ParameterCode, columnID));
				}
			}
			catch (Exception ex)
			{
				ExceptionManager.Publish(ex);
			}
		}
		public void ScreenResolution_ItemSelected(object sender, NavListboxItemSelectedArgs e)
		{
			// Expects text such as "1024x768", split on 'x' into 1024 and 768. Text that does not
			// split into exactly two parts is ignored, and non-numeric parts throw from
			// Convert.ToInt32.
			string[] splitResolutions = e.ItemText.Split(new char[] { 'x' });
			if (splitResolutions.Length == 2)
			{
				int width = Convert.ToInt32(splitResolutions[0]);
				int height = Convert.ToInt32(splitResolutions[1]);

				CResolution res = new CResolution(width, height);
			}
		}


		public void KeyboardBeeps_StateChanged(object sender, NavCheckBoxStateChangedArgs e)
		{
			// Without a hardware controller, the check box change has no effect.
			HardwareServiceInterface.CipProxy cip = HardwareServiceInterface.HardwareServiceHelper.CipController;
			KeyBeepType keyBeepCip;
			if (e.NewState == true)
			{
				keyBeepCip = KeyBeepType.ConfigurableBeep;
			}
			else
			{
				keyBeepCip = KeyBeepType.Silent;
			}
			if (cip != null)
			{
				// Builds a 4 by 4 mask with every entry set to the chosen beep type.
				KeyBeepType[][] newKeyMask = new KeyBeepType[4][];

				for (byte i = 0; i < 4; i++)
				{
					newKeyMask[i] = new KeyBeepType[4];
					for (byte j = 0; j < 4; j++)
					{
						//all keys are Configurable Beep or silent
						newKeyMask[i][j] = keyBeepCip;
					}
				}

				if (e.NewState == true)
				{
					// When beeps are on, entry [1][3] is set to the alarm beep type; when off, it
					// stays silent like the rest.
					newKeyMask[1][3] = KeyBeepType.AlarmBeepButton;
				}

				cip.SetKeyBeepMask(newKeyMask);
			}
		}
		public void KeypadBacklight_LevelChanged(object sender, NavTextboxContentChangedArgs e)
		{
			try
			{
				HardwareServiceInterface.CipProxy cip = HardwareServiceInterface.HardwareServiceHelper.CipController;
				if (cip != null)
				{
					// Convert.ToByte accepts only 0 to 255. Anything else throws and is swallowed,
					// so the backlight is left unchanged.
					byte newLevel = Convert.ToByte(e.NewContent);
					cip.SetKeypadBacklightLevel(newLevel);
				}
			}
			catch { }
		}
		public void DisplayOneBacklight_LevelChanged(object sender, NavTextboxContentChangedArgs e)
		{
			try
			{
				HardwareServiceInterface.CipProxy cip = HardwareServiceInterface.HardwareServiceHelper.CipController;
				int newValue;
				if (cip != null && int.TryParse(e.NewContent, out newValue))
				{
					// One is subtracted from the entered value before BacklightForm.Percentage, so
					// an entry of 10 passes 9.
					byte newValByte = BacklightForm.Percentage(newValue - 1);
					cip.SetScreenBacklightLevel(newValByte);
				}
			}
			catch { }
		}
		public void DisplayTwoBacklight_LevelChanged(object sender, NavTextboxContentChangedArgs e)
		{
			try
			{
				HardwareServiceInterface.CipProxy cip = HardwareServiceInterface.HardwareServiceHelper.CipController;
				int newValue;
				if (cip != null && int.TryParse(e.NewContent, out newValue))
				{
					byte newValByte = BacklightForm.Percentage(newValue - 1);
					// Same conversion as display one, but sent with
					// SetScreenBacklightLevelDigitalOnly.
					cip.SetScreenBacklightLevelDigitalOnly(newValByte);
				}
			}
			catch { }
		}
		#endregion

		public void NumberOfEnginesFuel_ItemSelected(object sender, NavListboxItemSelectedArgs e)
		{
			try
			{
				// Stored as an Int32; non-numeric text is swallowed.
				GlobalProperties.Instance.FuelNumberOfEngines = Convert.ToInt32(e.ItemValue);
			}
			catch { }
		}
		public void PortEngineFlowDamping_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			NavTextBox navTextBox = (NavTextBox)sender;

			try
			{
				// Same revert-on-failure pattern, applied to the port flow damping.
				GlobalProperties.Instance.FuelPortEngineFlowDamping = Convert.ToInt32(e.NewContent);
			}
			catch
			{
				navTextBox.Content = GlobalProperties.Instance.FuelPortEngineFlowDamping.ToString();
			}
		}
		public void StarboardEngineFlowDamping_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			NavTextBox navTextBox = (NavTextBox)sender;

			try
			{
				GlobalProperties.Instance.FuelStarboardEngineFlowDamping = Convert.ToInt32(e.NewContent);
			}
			catch
			{
				navTextBox.Content = GlobalProperties.Instance.FuelStarboardEngineFlowDamping.ToString();
			}
		}
		public void DualTanks_StateChanged(object sender, NavCheckBoxStateChangedArgs e)
		{
			// The dual-tank flag is stored directly with no further checks.
			GlobalProperties.Instance.FuelDualTanks = e.NewState;
		}
		public void PortTankSize_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			NavTextBox navTextBox = (NavTextBox)sender;

			try
			{
				// Whole numbers only. The port alarm check below compares against this size.
				GlobalProperties.Instance.FuelPortTankSize = Convert.ToInt32(e.NewContent);
			}
			catch
			{
				navTextBox.Content = GlobalProperties.Instance.FuelPortTankSize.ToString();
			}
		}
		public void PortTankSetRemaining_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			NavTextBox navTextBox = (NavTextBox)sender;

			try
			{
				GlobalProperties.Instance.FuelPortTankSetRemaining = Convert.ToInt32(e.NewContent);
			}
			catch
			{
				navTextBox.Content = GlobalProperties.Instance.FuelPortTankSetRemaining.ToString();
			}
		}
		public void PortTankFuelLowAlarm_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			NavTextBox navTextBox = (NavTextBox)sender;

			try
			{
				// The alarm must be between 0 and the stored port tank size. For example, with a
				// size of 100, entering 120 reverts the box to the stored alarm.
				int value = Convert.ToInt32(e.NewContent);

				if (value >= 0 && value <= GlobalProperties.Instance.FuelPortTankSize)
				{
					GlobalProperties.Instance.FuelPortTankAlarm = value;
				}
				else
				{
					navTextBox.Content = GlobalProperties.Instance.FuelPortTankAlarm.ToString();
				}
			}
			catch
			{
				navTextBox.Content = GlobalProperties.Instance.FuelPortTankAlarm.ToString();
			}
		}

		public void StarboardTankSize_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			NavTextBox navTextBox = (NavTextBox)sender;

			try
			{
				// Whole numbers only, reverting the box on failure; this size bounds the starboard
				// alarm.
				GlobalProperties.Instance.FuelStarboardTankSize = Convert.ToInt32(e.NewContent);
			}
			catch
			{
				navTextBox.Content = GlobalProperties.Instance.FuelStarboardTankSize.ToString();
			}
		}

		public void StarboardTankSetRemaining_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			NavTextBox navTextBox = (NavTextBox)sender;

			try
			{
				GlobalProperties.Instance.FuelStarboardTankSetRemaining = Convert.ToInt32(e.NewContent);
			}
			catch
			{
				navTextBox.Content = GlobalProperties.Instance.FuelStarboardTankSetRemaining.ToString();
			}
		}
		public void StarboardTankFuelLowAlarm_Changed(object sender, NavTextboxContentChangedArgs e)
		{
			NavTextBox navTextBox = (NavTextBox)sender;

			try
			{
				// Same bound as the port alarm, checked against the stored starboard tank size.
				int value = Convert.ToInt32(e.NewContent);

				if (value >= 0 && value <= GlobalProperties.Instance.FuelStarboardTankSize)
				{
					GlobalProperties.Instance.FuelStarboardTankAlarm = value;
				}
				else
				{
					navTextBox.Content = GlobalProperties.Instance.FuelStarboardTankAlarm.ToString();
				}
			}
			catch
			{
				navTextBox.Content = GlobalProperties.Instance.FuelStarboardTankAlarm.ToString();
			}
		}
	}
}
