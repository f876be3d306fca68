/*
 * Runs the NMEA output setup dialog: it fills a two-column grid with each sentence and a Yes/No
 * output flag, and lets the user flip flags and save them back to the configuration.
 * PopulateNMEASetupDialog loads a fresh NMEACfg, checks whether this machine is the master node,
 * and builds rows only on the master. Selecting a row enables the On/Off and Save buttons. The
 * On/Off handler rewrites the row's output cell. Save reads every row's cell text back into the
 * sentence settings and writes them to the configuration. _CfgSettings and _Configuration are set
 * by the populate step and read later by the save handler, so populate must run first.
 */
using System;
using System.Collections;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.DeviceManagement;
using Torrimex.Navsuite.NMEAConfiguration;
using Torrimex.Toolkit.ExceptionManagement;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Navsuite.ServerStatusTracking;

namespace Torrimex.Navsuite.Applications.Dialog.SetUp
{
	public class NMEASetup
	{ // [NMEASetup]

		#region Fields
		/// <summary>
		/// Settings object loaded by PopulateNMEASetupDialog; the save handler edits its
		/// SentenceSettings in place before writing it back.
		/// </summary>
		private CfgSetting _CfgSettings;
		/// <summary>
		/// Configuration source recreated on every populate, so each showing of the dialog reads
		/// current stored values.
		/// </summary>
		private INMEACfg _Configuration;
		/// <summary>
		/// Backing field for the dialog; it is created lazily by the property getter, but several
		/// methods read this field directly.
		/// </summary>
		private NavScrollingGridDialog _DialogConfigureNMEASettings;
		/// <summary>
		/// Delegate chain behind the DialogClosed event, kept by the custom add and remove
		/// accessors.
		/// </summary>
		private DialogClosedDelegate _DialogClosedEvents;
		#endregion

		#region Construction

		/// <summary>
		/// Default constructor
		/// </summary>
		public NMEASetup()
		{
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// This defines the Dialog Configure NMEA Settings
		/// </summary>
		public NavScrollingGridDialog DialogConfigureNMEASettings
		{
			// Builds the dialog on first access, so later reads through the property never return
			// null.
			get
			{
				if (_DialogConfigureNMEASettings == null)
				{ // create the [Configure NMEA Settings]
					_DialogConfigureNMEASettings = new NavScrollingGridDialog("ConfigureNMEASettings");
				}
				return this._DialogConfigureNMEASettings;
			}
			set
			{
				this._DialogConfigureNMEASettings = value;
			}
		}

		public event DialogClosedDelegate DialogClosed
		{
			add
			{
				_DialogClosedEvents += value;
			}
			remove
			{
				_DialogClosedEvents -= value;
			}
		}

		/// <summary>
		/// Copies nothing; the stored chain is invoked directly, and nothing happens when no
		/// handler is attached.
		/// </summary>
		public virtual void OnDialogClosed(DialogClosedEventArgs e)
		{
			if (_DialogClosedEvents != null)
			{
				_DialogClosedEvents(this, e);
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// This defines the Configure NMEA Settings Event Handlers
		/// </summary>
		/// <returns></returns>
		public ArrayList GetNMEASetupFileDelegates()
		{
			// Handlers are added in the order return, save, on/off output, and whoever builds the
			// menu from this list receives them in that order.
			ArrayList delegates = new ArrayList();
			delegates.Add(new MultiChangedEventHandler(ConfigureNMEASettingsReturn));
			delegates.Add(new MultiChangedEventHandler(ConfigureNMEASettingsSave));
            delegates.Add(new MultiChangedEventHandler(ConfigureNMEASettingOutput));
			return delegates;
		}

        /// <summary>
        /// Reads the field directly rather than the lazy property, so the dialog must already
        /// exist, for example through the property, before this is called.
        /// </summary>
        public void InitialiseNMEASetupDialog()
        {
            /// set the title for the dialog
            this._DialogConfigureNMEASettings.DialogTitle = LT.Get("Configure NMEA output");

            /// set the width for the second column (title/value)
            float[] widths = new float[2] { 0.7f, 0.3f };
            // Two columns with a row setting of 45; widths 0.7 and 0.3 give the sentence name 70%
            // of the grid and the output flag 30%.
            this._DialogConfigureNMEASettings.GridInitialise(2, 45, widths);
        }

		/// <summary>
		/// Works out if this console has booted as the MASTER.
		/// </summary>
		/// <returns></returns>
		private bool NodeIsMaster()
		{
			// Finds the entry for this machine and checks that it names itself as master; machine
			// names are compared case-insensitively, but the master name must match the entry's
			// own name exactly. An empty table gives false.
			IDictionary nodeStatusTable = NodeStatusRegister.Instance.GetNodeStatusTable();
			System.Collections.IEnumerator nodeEnumerator = nodeStatusTable.Values.GetEnumerator();
			while (nodeEnumerator.MoveNext())
			{
				NodeStatusRegisterEntry nodeStatus = nodeEnumerator.Current as NodeStatusRegisterEntry;
				if (nodeStatus.MachineName.ToUpper() == System.Environment.MachineName.ToUpper() && nodeStatus.MasterNode == nodeStatus.MachineName)
					return true;
			}
			return false;
		}
        /// <summary>
        /// Set the values for the Configure NMEA Settings Dialog
        /// </summary>
        public void PopulateNMEASetupDialog()
        {
	        // With no dialog yet, nothing is loaded and _CfgSettings keeps its previous value.
	        if (this._DialogConfigureNMEASettings == null) return;
			this._Configuration = new NMEACfg();

            // Clears old rows so that repeat calls do not append duplicate sentences.
            this.DialogConfigureNMEASettings.GridDeleteAllRows();
			this._CfgSettings = this._Configuration.Cfg;

			// A non-master node gets no rows at all and Save is disabled, so settings can be
			// edited only on the master console.
			if (!NodeIsMaster())
			{
				this.DialogConfigureNMEASettings.DialogTitle = LT.Get("NMEASetup DialogTitle Not Master");
				this.DialogConfigureNMEASettings.DialogMenu.GetButton("MainPanel", "btnSave").State = ButtonState.Disabled;
			}
			else
			{
				if (this._CfgSettings != null)
				{
					this.DialogConfigureNMEASettings.DialogTitle = LT.Get("Configure NMEA output");

					// Add the column headers
					this.DialogConfigureNMEASettings.GridAddHeaderRow("Sentences", new string[] { LT.Get("NMEASetup NMEA Sentence"), LT.Get("NMEASetup Output") });

					// One row per sentence key; the row code is the display text, so APB_M and
					// APB_T are shown and keyed as "APB(M)" and "APB(T)". A stored value of 0
					// shows "No" and any other value shows "Yes".
					foreach (string sentence in _CfgSettings.SentenceSettings.Keys)
					{
                        string[] texts = new string[2];

						string output = LT.Get( 
									_CfgSettings.SentenceSettings[sentence] == 0? 
									LT.Get("No"): LT.Get("Yes")); 

						string value = sentence;

						// APB_M -> APB(M)
						if (sentence == "APB_M")  value = "APB(M)";

						// APB_T -> APB(T)
						if (sentence == "APB_T")  value = "APB(T)";

						// set the columns
                        texts[0] = value;
                        texts[1] = output;

						this.DialogConfigureNMEASettings.GridAddRow(texts[0], texts); 
					}

					this.DialogConfigureNMEASettings.GridScrollToTop();
					// Save stays disabled until a row is selected, because the row-selected
					// handler is what enables it.
					this.DialogConfigureNMEASettings.DialogMenu.GetButton("MainPanel", "btnSave").State = ButtonState.Disabled;

					// select display on NMEA state
					this.DialogConfigureNMEASettings.GridRowSelected -= _DialogConfigureNMEASettings_GridRowSelected;
					// Removing the handler before adding it keeps one subscription even when the
					// dialog is populated many times.
					this.DialogConfigureNMEASettings.GridRowSelected += _DialogConfigureNMEASettings_GridRowSelected; 
				}
				else
				{
					this.DialogConfigureNMEASettings.DialogTitle = LT.Get("NMEASetup DialogTitle Not Available");
					this.DialogConfigureNMEASettings.DialogMenu.GetButton("MainPanel", "btnSave").State = ButtonState.Disabled;
				}
			}
		}

        private void ConfigureNMEASettingOutput(object sender, MultiChangedEventArgs e)
        {
			// The pressed child button's DomainData decides the new state: "On" gives Yes and
			// anything else gives No.
			bool isON = e.EventTemplate.DomainData == "On";

            /// get the selected row detail
			string[] rowCodes = _DialogConfigureNMEASettings.GridSelectedRowCodes();
			if (rowCodes != null && rowCodes.Length > 0)
            {
				string code = rowCodes[0];

				// ABP(M) - > APB_M
				if (code == "ABP(M)") code = "APB_M";

				// ABP(T) - > APB_T
				if (code == "ABP(T)") code = "APB_T";

				//set output according to enable state
				string stateStr = string.Empty;
				if (isON) stateStr = LT.Get("Yes");
				else stateStr = LT.Get("No");

				((MultiButton)sender).AdditionalButtonText = stateStr;

				// Updates both the On/Off button caption and the selected row's output cell; only
				// the grid cell is persisted, later, by the save handler.
				this.DialogConfigureNMEASettings.GridEditRowText(code, new string[] { code, stateStr });
            }
        }

		void _DialogConfigureNMEASettings_GridRowSelected(object sender, GridRowSelectedEventArgs e)
		{
			
			// With a row selected, both buttons are enabled and the On/Off button is preset from
			// the row: a cell equal to the translated "Yes" selects child 0 (On), and any other
			// text selects child 1 (Off).
			if (_DialogConfigureNMEASettings.GridSelectedRowCodes().Length > 0)
			{
				this._DialogConfigureNMEASettings.DialogMenu.GetButton("MainPanel", "btnOnOff").State = ButtonState.UpShort;
				this._DialogConfigureNMEASettings.DialogMenu.GetButton("MainPanel", "btnSave").State = ButtonState.UpShort;

				string currentState = this._DialogConfigureNMEASettings.GridGetCellText(e.SelectedRowIndex, 1);
				
                
				// set the "On" or "Off"
                this._DialogConfigureNMEASettings.DialogMenu.GetButton("MainPanel", "btnOnOff").CurrentSelectedChildIndex = 
					(currentState == LT.Get("Yes")) ? 0:1;        //  "ON" - 0 "OFF"- 1

                this._DialogConfigureNMEASettings.DialogMenu.GetButton("MainPanel", "btnOnOff").AdditionalButtonText = currentState;
				
			}
			else
			{
                // With no selection, both buttons are disabled and the caption is cleared.
                this._DialogConfigureNMEASettings.DialogMenu.GetButton("MainPanel", "btnOnOff").State = ButtonState.Disabled;
                this._DialogConfigureNMEASettings.DialogMenu.GetButton("MainPanel", "btnOnOff").AdditionalButtonText = string.Empty;
				this._DialogConfigureNMEASettings.DialogMenu.GetButton("MainPanel", "btnSave").State = ButtonState.Disabled;
			}
		}

		private void ConfigureNMEASettingsReturn(object sender, MultiChangedEventArgs e)
		{
			#region Event raised for closing dialog
			// Closing is left to DialogClosed subscribers, which receive the dialog's key.
			OnDialogClosed(new DialogClosedEventArgs(this._DialogConfigureNMEASettings.Key));
			#endregion
		}

        /// <summary>
        /// Saves the output state of each sentence shown in the grid.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConfigureNMEASettingsSave(object sender, MultiChangedEventArgs e)
        {
            try
            {
                if (_CfgSettings != null)
                {
                    // Every grid row is written, not only changed ones. A row whose cell text
                    // equals the translated "Yes" is stored as 1 and all others as 0; for example,
                    // an "APB(M)" row showing "No" sets SentenceSettings["APB_M"] to 0.
                    foreach (NavGridRow row in _DialogConfigureNMEASettings.GridRows())
                    {
                        string rowCode = row.Code;

                        // the "APB(M)" row is stored as APB_M
                        if (row.Code == "APB(M)") rowCode = "APB_M";
                        
                        // the "APB(T)" row is stored as APB_T
                        if (row.Code == "APB(T)") rowCode = "APB_T";

                        string output = _DialogConfigureNMEASettings.GridGetCellText(row.Code, 1);
                        if (output == LT.Get("Yes"))
                        {
                            _CfgSettings.SentenceSettings[rowCode] = 1;
                        }
                        else
                        {
                            _CfgSettings.SentenceSettings[rowCode] = 0;
                        }
                    }
                }
                //save
                _Configuration.Cfg = _CfgSettings;
                // After the settings are assigned back to the configuration, the selection is
                // cleared and both buttons are reset to disabled, matching the state after
                // populate.
                _DialogConfigureNMEASettings.GridSetRowSelectedAll(false, false);

                _DialogConfigureNMEASettings.DialogMenu.GetButton("MainPanel", "btnSave").State = ButtonState.Disabled;
                _DialogConfigureNMEASettings.DialogMenu.GetButton("MainPanel", "btnOnOff").AdditionalButtonText = string.Empty;
				_DialogConfigureNMEASettings.DialogMenu.GetButton("MainPanel", "btnOnOff").State = ButtonState.Disabled;
            }
            catch (Exception exception)
            {
                // Any failure while saving is published rather than thrown, so the dialog stays
                // open in its current state.
                ExceptionManager.Publish(exception);
            }
        }
		#endregion

	} // [NMEASetup]
}
