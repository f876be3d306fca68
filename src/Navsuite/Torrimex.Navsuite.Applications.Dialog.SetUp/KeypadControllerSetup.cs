/*
 * Shows the SimNet keypads known to the OP30 manager in a scrolling grid dialog, with buttons to
 * identify or claim the selected keypad and sliders for its sound and light levels. Keypad manager
 * events are passed to SingletonApplicationContext.Invoke, and the handler starts a 50 ms timer
 * that polls until no keypad reports IsDirty (or 100 dirty ticks pass) before the grid is rebuilt.
 * Selecting a row stores its serial ID, gives it to the singleton SimnetKeypadManager and enables
 * the buttons. The slider handlers apply levels live, keep the original level for restoring on
 * cancel, and use a timestamp window to decide which value changes count. The dialog is created
 * lazily by DialogKeypadController, while InitialiseKeypadControllerDialog, ResetGrid and
 * DisableAllMenuButtons use the field directly, so that property must be read first.
 */
using System;
using System.Collections;
using System.Diagnostics;

using Welmelio.Pegasus;
using Welmelio.OP30;

using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.DeviceManagement;
using Torrimex.Toolkit.LanguageTranslation;

using Torrimex.Navsuite.Logging;
using Torrimex.Navsuite.TraceLoggingFilters;

namespace Torrimex.Navsuite.Applications.Dialog.SetUp
{
    public class KeypadControllerSetup
    {
        private const int COLUMN_KEYPAD_ID = 0;
        private const int COLUMN_KEYPAD_SOFTWARE_VERSION = 1;
        private const int COLUMN_KEYPAD_CAN_CONTROL = 2;

        /// <summary>
        /// Maximum number of consecutive dirty polls before the grid is populated anyway; with
        /// INTERVAL_DIRTY at 50 ms, the 101st dirty tick ends the wait after roughly 5 seconds.
        /// </summary>
        private const int DIRTY_COUNT_THRESHOLD = 100;

        /// <summary>
        /// Sentinel stored in _sliderPreserve meaning no original slider level is currently held.
        /// </summary>
        private const int GUI_CONTROL_NULL = -1;
        private const int NUMBER_OF_GRID_COLUMNS = 3;
        private const int SLEEP_TIME = 50;

        private const int DURATION_DIRTY = 20;      // msecs
        private const int INTERVAL_DIRTY = 50;      // msecs

        /// <summary>
        /// Dirty polls counted since the last StartPopulateGridTimer call, compared against
        /// DIRTY_COUNT_THRESHOLD.
        /// </summary>
        private int _dirtyCount;
        private delegate void OP30ChangeDelegate();

        /// <summary>
        /// Level held from before the first live change of the current slider drag, so cancel can
        /// restore it; the sound and light sliders share this one field.
        /// </summary>
        private int _sliderPreserve = GUI_CONTROL_NULL;

        /// <summary>
        /// Text of the ID column of the selected row, which is the keypad's Nmea2000UniqueId as a
        /// string.
        /// </summary>
        private string _selectedKeypadSerialID;

        /// <summary>
        /// Translated once at construction; row selection compares grid cell text against _yesText,
        /// so both must come from the same strings used in PopulateKeypadControllerList.
        /// </summary>
        private string _yesText = LT.Get("Yes");
        private string _noText = LT.Get("No");

        private OP30Manager _keypadManager;
        /// <summary>
        /// Snapshot from the last grid population; the dirty check takes its own fresh list each
        /// tick.
        /// </summary>
        private IOP30Device[] _keypads;
        private SimnetKeypadManager _simnetKeypadManager;

        private System.Windows.Forms.Timer _timerCheckDirty;

        private DialogClosedDelegate _dialogClosedEvents;
        private NavScrollingGridDialog _dialogKeypadController;

        /// <summary>
        /// Slider value changes stamped earlier than this time are applied; StartSlider pushes it a
        /// year ahead and CancelSlider sets it to now.
        /// </summary>
        private DateTime _SliderCancelTime;
        private TraceLogFilter _traceLogFilter = TraceLogFilters.SimNetKeypads;

        private class TestKeypad
        {
            public uint SerialID;
        }

        #region CONSTRUCTOR/DESTRUCTOR

        /// <summary>
        /// Subscribes to the keypad manager and builds the poll timer, which is not started until
        /// StartPopulateGridTimer runs.
        /// </summary>
        public KeypadControllerSetup()
        {
            _simnetKeypadManager = SimnetKeypadManager.Instance;
            _keypadManager = _simnetKeypadManager.KeypadManager;

            // Finding a new keypad, a keypad timing out and a keypad changing all lead to the same
            // grid refresh.
            _keypadManager.NewOP30Found += new EventHandler<OP30EventArgs>(KeypadManager_OP30Change);
            _keypadManager.OP30Timeout += new EventHandler<OP30EventArgs>(KeypadManager_OP30Change);
            _keypadManager.OP30Changed += new EventHandler<OP30EventArgs>(KeypadManager_OP30Change);

            _timerCheckDirty = new System.Windows.Forms.Timer();
            _timerCheckDirty.Tick += new EventHandler(this.PopulateDirtyCheck);
            _timerCheckDirty.Interval = INTERVAL_DIRTY;
        }

        #endregion

        #region EVENTS
        /// <summary>
        /// Handlers are kept in _dialogClosedEvents and raised by OnDialogClosed.
        /// </summary>
        public event DialogClosedDelegate DialogClosed
        {
            add { _dialogClosedEvents += value; }

            remove { _dialogClosedEvents -= value; }
        }

        /// <summary>
        /// Dialog has been closed.
        /// </summary>
        /// <param name="e"></param>
        virtual public void OnDialogClosed(DialogClosedEventArgs e)
        {
            // With no subscribers the delegate is null and nothing is raised.
            if (_dialogClosedEvents != null)
            {
                _dialogClosedEvents(this, e);
            }
        }
        #endregion

        #region OP30EVENTS

        /// <summary>
        /// Hands the refresh to SingletonApplicationContext.Invoke through OP30ChangeDelegate
        /// rather than starting the timer on the thread that raised the manager event.
        /// </summary>
        private void KeypadManager_OP30Change(object sender, OP30EventArgs e)
        {
            SingletonApplicationContext.Invoke(new OP30ChangeDelegate(KeypadManager_OP30Changed_OnGUI));
        }

        private void KeypadManager_OP30Changed_OnGUI()
        {
            this.StartPopulateGridTimer();
        }
        /// <summary>
        /// Resets the dirty count and starts polling; calling it again while polling restarts the
        /// count from zero, so repeated events can keep postponing the threshold.
        /// </summary>
        public void StartPopulateGridTimer()
        {
            _traceLogFilter.WriteLine(TraceLevel.Verbose, "Waiting for all keypads to be clean before calling PopulateKeypadControllerList.");

            _dirtyCount = 0;
            _timerCheckDirty.Start();
        }
        #endregion

        #region UI EVENT HANDLERS

        /// <summary>
        /// With a row selected, reads its ID cell, sets it as the manager's SelectedKeypadID and
        /// then reads the sound and light levels, so the sliders show values read after the new
        /// selection is set.
        /// </summary>
        private void _dialogKeypadController_GridRowSelected(object sender, GridRowSelectedEventArgs e)
        {
            if (e.NumRowsSelected > 0)
            {
                _selectedKeypadSerialID = _dialogKeypadController.GridGetCellText(e.SelectedRowIndex, COLUMN_KEYPAD_ID);
                _simnetKeypadManager.SelectedKeypadID = _selectedKeypadSerialID;

                MultiButton btnLevel = _dialogKeypadController.DialogMenu.GetButton("MainPanel", "btnKeypadSoundLevel");
                sbyte soundLevel = _simnetKeypadManager.KeypadSoundLevel;
                // Slider position and the text beside it both show the current level.
                btnLevel.SliderValue = soundLevel;
                btnLevel.AdditionalButtonText = soundLevel.ToString();
                btnLevel.State = ButtonState.Enabled;

                btnLevel = _dialogKeypadController.DialogMenu.GetButton("MainPanel", "btnKeypadLightLevel");
                sbyte lightLevel = _simnetKeypadManager.KeypadLightLevel;
                btnLevel.SliderValue = lightLevel;
                btnLevel.AdditionalButtonText = lightLevel.ToString();
                btnLevel.State = ButtonState.Enabled;

                _dialogKeypadController.DialogMenu.GetButton("MainPanel", "btnIdentify").State = ButtonState.Enabled;

                // Add is disabled when the row says Yes, meaning at the last population the
                // keypad's MasterId equalled this display's unique ID.
                if (_dialogKeypadController.GridGetCellText(e.SelectedRowIndex, COLUMN_KEYPAD_CAN_CONTROL) == _yesText)
                {
                    _dialogKeypadController.DialogMenu.GetButton("MainPanel", "btnAdd").State = ButtonState.Disabled;
                }
                else
                {
                    _dialogKeypadController.DialogMenu.GetButton("MainPanel", "btnAdd").State = ButtonState.Enabled;

                }
            }
            else
			{
                // No rows selected, so every action button is disabled.
                DisableAllMenuButtons();
			}
        }

        private void DoIdentifyKeypad(object sender, EventArgs e)
        {
            _simnetKeypadManager.IdentifyKeypad(_selectedKeypadSerialID);
        }

        /// <summary>
        /// Looks up the selected keypad; when it is claimed by a different master it asks for
        /// confirmation, otherwise it claims at once and starts a grid refresh.
        /// </summary>
        private void DoAddKeypad(object sender, EventArgs e)
        {
            IOP30Device keypad = _simnetKeypadManager.FindKeypadBySerialID(_selectedKeypadSerialID);
            if (keypad.Claimed && keypad.MasterId != PegasusInterface.Instance.Nmea2000UniqueId)
            {
                _dialogKeypadController.DialogManager.ShowMessageOkCancel("This keypad is already being used by another GB40. Are you sure you want claim it for this one?", "Confirm Keypad Claim", this.ConfirmKeypadClaim);
            }
            else
            {
                // Claims using the keypad's Nmea2000UniqueId as a string, the same text the grid
                // shows in the ID column.
                _simnetKeypadManager.ClaimKeypad(keypad.Nmea2000UniqueId.ToString());
                this.StartPopulateGridTimer();
            }
        }

        /// <summary>
        /// Runs from the OK/Cancel message; only a confirmed answer claims the keypad and starts a
        /// refresh.
        /// </summary>
        private void ConfirmKeypadClaim(object sender, NavMessageResponseEventArgs e)
        {
            if (e.Confirmed)
            {
                _simnetKeypadManager.ClaimKeypad(_selectedKeypadSerialID);
                this.StartPopulateGridTimer();
            }
        }

        private void DoReturn(object sender, MultiChangedEventArgs e)
        {
            // Raises DialogClosed with the dialog's Key so the listener can tell which dialog
            // closed.
            OnDialogClosed(new DialogClosedEventArgs(_dialogKeypadController.Key));
        }
        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Method returns the NavDialog, and creates the NavDialog reference if it has not been already.
        /// Always use this method to get references to the OP30 Data NavDialog. That way construction of the 
        /// NavDialog is done only when requested, this being the first time the NavDialog is referenced.
        /// This implements the Lazy Instantiation pattern.
        /// </summary>
        public NavScrollingGridDialog DialogKeypadController
        {
            get
            {
                // Created once on first read; the row selection handler is attached only here, so
                // it is never attached twice.
                if (_dialogKeypadController == null)
                {
                    _dialogKeypadController = new NavScrollingGridDialog("KeypadControllerSetup");
                    _dialogKeypadController.GridRowSelected += new GridRowClickedEventHandler(this._dialogKeypadController_GridRowSelected);
                }
                return _dialogKeypadController;
            }
        }

        /// <summary>
        /// Initialisation of dialog screen.
        /// </summary>
        public void InitialiseKeypadControllerDialog()
        {
            // Requires DialogKeypadController to have been read already, since the field is used
            // directly.
            _dialogKeypadController.DialogTitle = LT.Get("Manage Keypad Controllers");

            float[] colWidths = { 0.3f, 0.3f, 0.3f };

            _dialogKeypadController.GridInitialise(NUMBER_OF_GRID_COLUMNS, 45, colWidths);
            // Passes string.Empty before the three column titles.
            _dialogKeypadController.GridAddHeaderRow(string.Empty, LT.Get("Keypad ID"), "Software Version", LT.Get("Can Control This Display"));

            DisableAllMenuButtons();
        }

        /// <summary>
        /// Method to populate the grid with the known keypads. Deletes all rows first then adds a row for each keypad.
        /// </summary>
        private void PopulateKeypadControllerList()
        {
            // With SimNet off, returns without clearing the grid, so any rows already shown stay.
            if (!AppSettingsHelper.UseSimNet)
            {
                return;
            }
            // Each population is a full rebuild: all rows are removed, then one row is added for
            // each keypad.
            DialogKeypadController.GridDeleteAllRows();

            // One array is reused for every row, and each iteration overwrites all three cells
            // before adding the row.
            string[] rowContents = new string[NUMBER_OF_GRID_COLUMNS];

            _keypads = _keypadManager.GetOP30s();

            // This display's unique ID; a keypad whose MasterId matches is shown as Yes under the
            // control column.
            uint masterId = PegasusInterface.Instance.Nmea2000UniqueId;
 
            _traceLogFilter.WriteLine(TraceLevel.Info, "PopulateKeypadControllerList: KeypadManager has " + _keypads.Length.ToString() +
                " keypads. Current SimNet address is: " + SimNetInterface.SimNetDllImport.ubGetSimNetAddress().ToString());

            foreach (IOP30Device keypad in _keypads)
            {
                rowContents[COLUMN_KEYPAD_ID] = keypad.Nmea2000UniqueId.ToString();
                rowContents[COLUMN_KEYPAD_SOFTWARE_VERSION] = keypad.ManufacturersSoftwareVersionCode;

                if (keypad.MasterId == masterId)
                {
                    rowContents[COLUMN_KEYPAD_CAN_CONTROL] = _yesText;
                }
                else
                {
                    rowContents[COLUMN_KEYPAD_CAN_CONTROL] = _noText;
                }
                // The ID text also serves as the row key.
                DialogKeypadController.GridAddRow(rowContents[COLUMN_KEYPAD_ID], rowContents);
            }
            DialogKeypadController.GridScrollToTop();
        }

        /// <summary>
        /// Method to reset the Grid
        /// </summary>
        public void ResetGrid()
        {
            // Clears every selection and returns to the top of the grid.
            _dialogKeypadController.GridSetRowSelectedAll(false, true);
            _dialogKeypadController.GridScrollToTop();
        }
        #endregion

        /// <summary>
        /// Returns the dialog's handlers as an unnamed ArrayList, so each entry is known only by
        /// its position: identify, add, a plain object at index 2, return, sound
        /// save/temporary/cancel, slider click, popup close, then light save/temporary/cancel.
        /// </summary>
        public ArrayList GetKeypadControllerDelegates()
        {
            ArrayList al = new ArrayList();

            al.Add( new MultiClickedEventHandler(this.DoIdentifyKeypad));
            al.Add( new MultiClickedEventHandler(this.DoAddKeypad));
            al.Add( new object());
            al.Add( new MultiChangedEventHandler(this.DoReturn));

            al.Add( new MultiChangedEventHandler(this.SetSoundLevelSave));
            al.Add( new ValueChangedEventHandler(this.SetSoundLevelTemporary));
            al.Add( new EventHandler(this.SetSoundLevelCancel));

            al.Add( new MultiClickedEventHandler(this.SliderClicked));
            al.Add( new EventHandler(this.SliderAutoPopupClose));

            al.Add( new MultiChangedEventHandler(this.SetLightLevelSave));
            al.Add( new ValueChangedEventHandler(this.SetLightLevelTemporary));
            al.Add( new EventHandler(this.SetLightLevelCancel));

            return al;
        }

        /// <summary>
        /// The live value was already applied while dragging, so saving only drops the held
        /// original.
        /// </summary>
        private void SetSoundLevelSave(object sender, MultiChangedEventArgs e)
        {
            _sliderPreserve = GUI_CONTROL_NULL;
        }

        /// <summary>
        /// While the slider window is open, the first change holds the current level, then each new
        /// value is applied when it differs; for example, level 5 dragged to 7 holds 5, sets 7 and
        /// shows "7", and a cancel restores 5.
        /// </summary>
        private void SetSoundLevelTemporary(object sender, ValueChangedEventArgs e)
        {
            if (this.SliderStillActive(e))
            {
                if (_sliderPreserve == GUI_CONTROL_NULL)
                {
                    _sliderPreserve = _simnetKeypadManager.KeypadSoundLevel;
                }

                int soundLevel = System.Convert.ToInt32(e.NewValue);

                if (_simnetKeypadManager.KeypadSoundLevel != (sbyte)soundLevel)
                {
                    _simnetKeypadManager.KeypadSoundLevel = (sbyte) soundLevel;
                    (sender as MultiButton).AdditionalButtonText = soundLevel.ToString();
                }
            }
        }

        /// <summary>
        /// Closes the slider window first, so value changes stamped after this are ignored, then
        /// restores the held level if one exists.
        /// </summary>
        private void SetSoundLevelCancel(object sender, EventArgs e)
        {
            this.CancelSlider();
            if (_sliderPreserve != GUI_CONTROL_NULL)
            {
                MultiButton mB = (MultiButton)sender;
                mB.AdditionalButtonText = _sliderPreserve.ToString();
                _simnetKeypadManager.KeypadSoundLevel = (sbyte)_sliderPreserve;
                _sliderPreserve = GUI_CONTROL_NULL;
            }
        }

        private void SetLightLevelSave(object sender, MultiChangedEventArgs e)
        {
            _sliderPreserve = GUI_CONTROL_NULL;    
        }

        /// <summary>
        /// Same steps as SetSoundLevelTemporary, applied to the light level.
        /// </summary>
        private void SetLightLevelTemporary(object sender, ValueChangedEventArgs e)
        {
            if (this.SliderStillActive(e))
            {
                if (_sliderPreserve == GUI_CONTROL_NULL)
                {
                    _sliderPreserve = _simnetKeypadManager.KeypadLightLevel;
                }

                int lightLevel = System.Convert.ToInt32(e.NewValue);

                if (_simnetKeypadManager.KeypadLightLevel != (sbyte)lightLevel)
                {
                    _simnetKeypadManager.KeypadLightLevel = (sbyte)lightLevel;
                    (sender as MultiButton).AdditionalButtonText = lightLevel.ToString();
                }
            }
        }

        /// <summary>
        /// Same restore steps as SetSoundLevelCancel, for the light level.
        /// </summary>
        private void SetLightLevelCancel(object sender, EventArgs e)
        {
            this.CancelSlider();
            if (_sliderPreserve != GUI_CONTROL_NULL)
            {
                MultiButton mB = (MultiButton)sender;
                mB.AdditionalButtonText = _sliderPreserve.ToString();
                _simnetKeypadManager.KeypadLightLevel = (sbyte)_sliderPreserve;
                _sliderPreserve = GUI_CONTROL_NULL;
            }
        }

        /// <summary>
        /// Method to disable all menu buttons
        /// </summary>
        private void DisableAllMenuButtons()
        {
            _dialogKeypadController.DialogMenu.GetButton("MainPanel", "btnIdentify").State = ButtonState.Disabled;
            _dialogKeypadController.DialogMenu.GetButton("MainPanel", "btnAdd").State = ButtonState.Disabled;
            _dialogKeypadController.DialogMenu.GetButton("MainPanel", "btnKeypadSoundLevel").State = ButtonState.Disabled;
            _dialogKeypadController.DialogMenu.GetButton("MainPanel", "btnKeypadLightLevel").State = ButtonState.Disabled;
        }

        /// <summary>
        /// Timer tick: when IgnoreOP30 is set it returns without checking or populating; otherwise
        /// it populates and stops once every keypad is clean.
        /// </summary>
        private void PopulateDirtyCheck(object obj, EventArgs e)
        {
            bool isCleanKeypad = true;

            if (AppSettingsHelper.IgnoreOP30)
            {
                return;
            }

            IOP30Device[] keypads = _keypadManager.GetOP30s();
            // Any single dirty keypad makes the whole list unclean; an empty list counts as clean
            // and populates on the first tick.
            foreach (IOP30Device keypad in keypads)
            {
                if (keypad.IsDirty)
                {
                    isCleanKeypad = false;
                }
            }

            if (isCleanKeypad)
            {
                _timerCheckDirty.Stop();
                this.PopulateKeypadControllerList();
            }
            else
            {
                _dirtyCount ++;
                // Example: after 101 dirty ticks the count is 101, above 100, so polling stops and
                // the grid is populated with the keypads as they are.
                if (_dirtyCount > DIRTY_COUNT_THRESHOLD)
                {
                    _timerCheckDirty.Stop();
                    _traceLogFilter.WriteLine(TraceLevel.Warning, "KeypadControllerSetup.PopulateDirtyCheck: Dirty Count Threshold exceeded.");
                    this.PopulateKeypadControllerList();
                }
                return;
            }
        }
        #region SLIDER METHODS

        /// <summary>
        /// Closing the popup by itself keeps the current level, as Save does, by dropping the held
        /// original.
        /// </summary>
        private void SliderAutoPopupClose(object sender, EventArgs e)
        {
            _sliderPreserve = GUI_CONTROL_NULL;
        }

        private void SliderClicked(object sender, EventArgs e)
        {
            this.StartSlider();
        }

        private void StartSlider()
        {
            // Moving the cancel time a year ahead leaves the window open, so every value change
            // that follows counts until CancelSlider runs.
            _SliderCancelTime = DateTime.Now.AddYears(1);
        }

        private void CancelSlider()
        {
            _SliderCancelTime = DateTime.Now;
        }

        private bool SliderStillActive(ValueChangedEventArgs e)
        {
            // Strictly earlier: a change stamped exactly at the cancel time is ignored.
            return e.TimeStamp < _SliderCancelTime;
        }

        #endregion

    }
}
