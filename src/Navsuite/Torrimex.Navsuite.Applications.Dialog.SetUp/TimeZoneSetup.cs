/*
 * Drives a scrolling-grid dialog for choosing the system time zone. DialogChooseTimeZone creates
 * the dialog lazily and hooks row selection to enable or disable the set button.
 * InitialiseTimeZoneDialog, ResetGrid and the handlers use the backing field directly, so the
 * property must have been read first; PopulateZoneList does this. GetTimeZoneDelegates returns a
 * confirm handler and a cancel handler. Confirm raises ShowMessage with a restart prompt, and an
 * OK answer stores the first selected zone, raises DialogClosed and asks for an application
 * restart. Cancel only raises DialogClosed with the dialog key.
 */
using System;
using System.Collections;

using Torrimex.Navsuite.Applications.Entertainment;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.DateTimeProvider;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.Logging;
using Torrimex.Navsuite.SetupProperties;
using Torrimex.Navsuite.TraceLoggingFilters;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Applications.Dialog.SetUp
{
	/// <summary>
	/// Dialog handling for choosing the system time zone.
	/// </summary>
	public class TimeZoneSetup
	{
		private NavScrollingGridDialog _dialogChooseTimeZone;

		#region "Event Delegates"
		private DialogClosedDelegate _dialogClosedEvents;

		private ShowMessageDelegate _showMessageEvents;

		#endregion

		/// <summary>Dialog to chose a time zone</summary>
		public NavScrollingGridDialog DialogChooseTimeZone
		{
			get
			{
				// A dialog assigned through the setter is not hooked to GridRowSelected, so it
				// gets no button enabling.
				if (_dialogChooseTimeZone == null)
				{
					_dialogChooseTimeZone = new NavScrollingGridDialog("ChooseTimeZone");
					_dialogChooseTimeZone.GridRowSelected += _dialogChooseTimeZone_GridRowSelected;
				}

				return _dialogChooseTimeZone;
			}
			set { _dialogChooseTimeZone = value; }
		}

		private void _dialogChooseTimeZone_GridRowSelected(object sender, GridRowSelectedEventArgs e)
		{
			// The set button is enabled only while at least one row is selected.
			if (e.NumRowsSelected > 0)
			{
				_dialogChooseTimeZone.DialogMenu.GetButton("MainPanel", "btnSetZone").State =
					ButtonState.Enabled;
			}
			else
			{
				_dialogChooseTimeZone.DialogMenu.GetButton("MainPanel", "btnSetZone").State =
					ButtonState.Disabled;
			}
		}

		#region "Event Delegate Functions"

		/// <summary>Add or remove a delegate function for the DialogClosed event</summary>
		public event DialogClosedDelegate DialogClosed
		{
			// Handlers are kept in private fields so OnDialogClosed and OnShowMessage can check
			// for null and invoke them.
			add { _dialogClosedEvents += value; }
			remove { _dialogClosedEvents -= value; }
		}

		/// <summary>Fires event to send delegates the user input</summary>
		public virtual void OnDialogClosed(DialogClosedEventArgs e)
		{
			if (_dialogClosedEvents != null)
			{
				_dialogClosedEvents(this, e);
			}
		}

		public delegate void OnShowMessageDelegate(ShowMessageEventArgs e);

		/// <summary>Add or remove a delegate function for the ShowMessage event</summary>
		public event ShowMessageDelegate ShowMessage
		{
			add { _showMessageEvents += value; }
			remove { _showMessageEvents -= value; }
		}

		/// <summary>Fires event to send delegates the user input</summary>
		public virtual void OnShowMessage(ShowMessageEventArgs e)
		{
			if (_showMessageEvents != null)
			{
				_showMessageEvents(this, e);
			}
		}

		#endregion

		#region "Time Zone Dialog Event Delegate functions"

		public ArrayList GetTimeZoneDelegates()
		{
			// The list holds the confirm handler first and the cancel handler second.
			var delegates = new ArrayList();

			delegates.Add(new MultiChangedEventHandler(ConfirmTimezoneChange));
			delegates.Add(new MultiChangedEventHandler(DoCancelSelectTimeZone));

			return delegates;
		}

		private void DoSelectTimeZone()
		{
			// Only the first selected code is used; codes are the zone names given as row keys in
			// PopulateZoneList.
			var timezones = _dialogChooseTimeZone.GridSelectedRowCodes();
			if (timezones != null && timezones.Length > 0)
			{
				_traceLogFilter.WriteLine(System.Diagnostics.TraceLevel.Info, "DoSelectTimeZone: " + timezones[0]);
				// The zone is both stored in the global properties and applied to NSDateTime.
				GlobalProperties.Instance.SystemTimeZone = timezones[0];
				NSDateTime.Instance.SetSystemTimeZone(timezones[0]);
			}
			// DialogClosed is raised even when no row was selected.
			OnDialogClosed(new DialogClosedEventArgs(_dialogChooseTimeZone.Key));
		}

		private void TimeZoneConfirmationResponse(object sender, NavMessageResponseEventArgs e)
		{
			// A Cancel answer does nothing, so the zone dialog stays open.
			if (e.Confirmed)
			{
				DoSelectTimeZone();
				// The restart is requested only after the new zone has been stored and applied.
				AppRestarter.Instance.RequestApplicationRestart(true);
			}
		}

		private void ConfirmTimezoneChange(object sender, MultiChangedEventArgs e)
		{
			// Each "|" in the translated text becomes a blank line, made by two newlines.
			OnShowMessage(
				new ShowMessageEventArgs(
					LT.Get("_SystemTimeConfirmation").Replace("|", Environment.NewLine + Environment.NewLine),
					LT.Get("Restart Confirmation"), LT.Get("Ok"), LT.Get("Cancel"), TimeZoneConfirmationResponse));
		}

		private void DoCancelSelectTimeZone(object sender, MultiChangedEventArgs e)
		{
			OnDialogClosed(new DialogClosedEventArgs(_dialogChooseTimeZone.Key));
		}

		#endregion

		#region "Time Zone Dialog Display Functions"

		public void InitialiseTimeZoneDialog()
		{
			_dialogChooseTimeZone.DialogTitle = LT.Get("Select Your Time Zone");

			// Fractions of the grid width: 70% for the zone name and 30% for the offset.
			float[] columnWidths = { 0.70f, 0.30f };

			// Two columns, matching the two widths and the two header cells.
			_dialogChooseTimeZone.GridInitialise(2, 45, columnWidths);
			_dialogChooseTimeZone.GridAddHeaderRow(string.Empty, new[] { LT.Get("Time Zone"), LT.Get("Offset") });
		}

		public void PopulateZoneList()
		{
			DialogChooseTimeZone.GridDeleteAllRows();

			var timezones = TimeZoneInformation.EnumZones();
			foreach (var timezone in timezones)
			{
				var bias = 0m;
				if (timezone.Bias != 0)
				{
					// Bias is divided by 60, e.g. 90 gives 1.5 and the cell "GMT +1.5"; -300 gives
					// -5 and "GMT -5", the minus sign coming from the number itself.
					bias = timezone.Bias/60m;
				}
				var cellText =
					new[]
						{
							timezone.Name, "GMT " + (bias == 0m ? string.Empty : (bias > 0m ? "+" : string.Empty) + Math.Round(bias, 1))
						};
				// The zone name is the row key, which DoSelectTimeZone reads back through
				// GridSelectedRowCodes.
				DialogChooseTimeZone.GridAddRow(timezone.Name, cellText);
			}
			DialogChooseTimeZone.GridScrollToTop();
		}

		public void ResetGrid()
		{
			_dialogChooseTimeZone.GridSetRowSelectedAll(false, true);
			_dialogChooseTimeZone.GridScrollToTop();
		}

		#endregion
		/// <summary>
		/// The logger writes the chosen zone in DoSelectTimeZone; like every field initializer, it
		/// is set before any constructor body runs.
		/// </summary>
		private readonly TraceLogFilter _traceLogFilter = TraceLogFilters.SystemTimeSettingMonitor;
	}
}
