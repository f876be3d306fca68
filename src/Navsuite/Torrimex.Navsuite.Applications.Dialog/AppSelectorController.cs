/*
 * Connects the app selector pane to its menus and dialogs and keeps its AIS lists current.
 * SetUpApplicationMenu attaches the basic app selector menu. SetUpDialogs builds each setup dialog
 * the pane owns: most blocks get a SoftKeyMenu from the MenuController for a menu id, the owner's
 * handler list and the dialog key, attach it, run the owner's initialiser and register the dialog
 * with the pane. It then subscribes to the AIS handler's update events so the AIS source and
 * safety message lists refresh while shown. Dispose removes those subscriptions before the base
 * cleanup.
 */
#region

using System;
using System.Management;
using System.Media;
using System.Timers;
using Torrimex.Cip.RemotingInterfaces;
using Torrimex.Navsuite.Applications.Common;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.DeviceManagement;
using Torrimex.Navsuite.EventMediator;
using Torrimex.Navsuite.EventMediatorInterface;
using Torrimex.Navsuite.EventMediatorPublishableEvents;
using Torrimex.Navsuite.Logging;
using Torrimex.Navsuite.SharedLocalModules.AIS;
using Torrimex.Navsuite.UI;
using Torrimex.Toolkit.ExceptionManagement;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Navsuite.SharedLocalModules;
using System.Net.NetworkInformation;

#endregion

namespace Torrimex.Navsuite.Applications.Dialog
{
	/// <summary>
	/// This class implements the basic Controller logic for app selector pane
	/// </summary>
	public sealed class AppSelectorController : ControllerBase
	{
        /// <summary>
        /// The same object as _pane, held under its concrete type so the pane's setup members can
        /// be reached without a cast each time.
        /// </summary>
        private AppSelectorPaneForm _paneLocal;

		public AppSelectorController(AppSelectorPaneForm pane, DialogApplication app)
		{
			_pane = pane;
            // _pane was just set from an AppSelectorPaneForm, so this cast only recovers that
            // type.
            _paneLocal = (AppSelectorPaneForm)this._pane;
        }

        public override void SetUpApplicationMenu(MenuController menuController)
        {
            // The handler list comes from the pane viewed as a ButtonMatrixPaneForm; the cast
            // throws InvalidCastException if the pane is not one.
            _pane.ApplicationMenu = menuController.GetMenu(ApplicationMenu.AppSelectorBasicMenu, ((ButtonMatrixPaneForm)_pane).GetApplicationMenuDelegates());
        }

        /// <summary>
        /// Initialises all application specific dialogs that are used
        /// </summary>
        /// <param name="menuController"></param>
        public override void SetUpDialogs(MenuController menuController)
        {
            // Reused by every block below; each block assigns it before use.
            SoftKeyMenu menu;

            #region Time Zone Setup Dialog

            // The menu must be attached before the GetButton call at the end of this block, which
            // reaches the button through DialogMenu.
            menu = menuController.GetMenu(ApplicationDialogMenu.TimeZoneSetupMenu, 
                _paneLocal.timeZoneSetup.GetTimeZoneDelegates(),
                _paneLocal.timeZoneSetup.DialogChooseTimeZone.Key);

            _paneLocal.timeZoneSetup.DialogChooseTimeZone.DialogMenu = menu;
            _paneLocal.timeZoneSetup.InitialiseTimeZoneDialog();
            _paneLocal.timeZoneSetup.PopulateZoneList();
            _paneLocal.RegisterDialog(_paneLocal.timeZoneSetup.DialogChooseTimeZone);
            // Set Zone starts disabled once the zone list has been filled.
            _paneLocal.timeZoneSetup.DialogChooseTimeZone.DialogMenu.GetButton("MainPanel", "btnSetZone").State = ButtonState.Disabled;

            #endregion

            #region Keypad Controller Dialog

            menu = menuController.GetMenu(ApplicationDialogMenu.KeypadControllerMenu,
                _paneLocal.KeypadControllerSetup.GetKeypadControllerDelegates(), 
                _paneLocal.KeypadControllerSetup.DialogKeypadController.Key);

			_paneLocal.KeypadControllerSetup.DialogKeypadController.DialogMenu = menu;
			_paneLocal.KeypadControllerSetup.InitialiseKeypadControllerDialog();
            _paneLocal.KeypadControllerSetup.StartPopulateGridTimer();
			_paneLocal.RegisterDialog(_paneLocal.KeypadControllerSetup.DialogKeypadController);

            #endregion

            #region Media Set Location Dialog

            menu = menuController.GetMenu(ApplicationDialogMenu.SetMediaLocationMenu, 
                _paneLocal.editMediaController.GetMediaLocationMenuDelegates(), 
                _paneLocal.editMediaController.dialogSetMediaLocation.Key);

            _paneLocal.editMediaController.dialogSetMediaLocation.DialogMenu = menu;
            _paneLocal.editMediaController.InitialiseSetMediaLocationDialog();
            _paneLocal.RegisterDialog(_paneLocal.editMediaController.dialogSetMediaLocation);

            #endregion

            #region Portable Drive Storage Dialog

            menu = menuController.GetMenu(ApplicationDialogMenu.CopyMediaMenu, 
                _paneLocal.editMediaController.GetCopyToPortableMenuDelegates(), 
                _paneLocal.editMediaController.dialogCopyFromPortable.Key);

            _paneLocal.editMediaController.dialogCopyFromPortable.DialogMenu = menu;
            _paneLocal.editMediaController.InitialisePortableDriveDialog();
            _paneLocal.RegisterDialog(_paneLocal.editMediaController.dialogCopyFromPortable);

            #endregion

            #region Busy dialog
            
            // The busy dialog gets only a translated title; no menu is built for it.
            _paneLocal.editMediaController.dialogBusy.DialogTitle = LT.Get("Please Wait...");
            _paneLocal.RegisterDialog(_paneLocal.editMediaController.dialogBusy);

            #endregion

            #region Edit Media Video Dialog

            menu = menuController.GetMenu(ApplicationDialogMenu.EditMediaVideoMenu, 
                _paneLocal.editMediaController.GetDialogEditVideoFileMenuDelegates(), 
                _paneLocal.editMediaController.dialogEditVideoLibrary.Key);

            _paneLocal.editMediaController.dialogEditVideoLibrary.DialogMenu = menu;
            _paneLocal.editMediaController.InitialiseVideoDialog();
            _paneLocal.RegisterDialog(_paneLocal.editMediaController.dialogEditVideoLibrary);

            #endregion

            #region Edit Media Music Dialog

            menu = menuController.GetMenu(ApplicationDialogMenu.EditMediaMusicMenu, 
                _paneLocal.editMediaController.GetDialogModifyMusicFileMenuDelegates(), 
                _paneLocal.editMediaController.dialogEditMusicLibrary.Key);

            _paneLocal.editMediaController.dialogEditMusicLibrary.DialogMenu = menu;
            _paneLocal.editMediaController.InitialiseEditMusicFileDialog();
            _paneLocal.RegisterDialog(_paneLocal.editMediaController.dialogEditMusicLibrary);

            #endregion

            #region Choose Image Dialog

            menu = menuController.GetMenu(ApplicationDialogMenu.ChooseImageMenu, 
                _paneLocal.editMediaController.GetChooseImageMenuDelegates(), 
                _paneLocal.editMediaController.dialogChooseImage.Key);

            _paneLocal.editMediaController.dialogChooseImage.DialogMenu = menu;
            _paneLocal.editMediaController.InitialiseChooseImageDialog();
            _paneLocal.RegisterDialog(_paneLocal.editMediaController.dialogChooseImage);
            
            #endregion

            #region Volume setup Dialog

            menu = menuController.GetMenu(ApplicationDialogMenu.EntertainmentSetupMenu, 
                _paneLocal.entertainmentSetup.GetDialogVolumeLevellingDelegates(),
                _paneLocal.entertainmentSetup.DialogVolume.Key);
			
            _paneLocal.entertainmentSetup.DialogVolume.DialogMenu = menu;
			_paneLocal.entertainmentSetup.InitialiseVolumeDialog();
			_paneLocal.RegisterDialog(_paneLocal.entertainmentSetup.DialogVolume);

			#endregion

            #region Delete Radar Log Files Dialog

            // Reading DialogDeleteLogFile.Key creates the dialog through its lazy getter. That
            // must happen before InitialiseRadarDeleteLogDialog, which uses the backing field
            // directly.
            menu = menuController.GetMenu(ApplicationDialogMenu.DeleteLogFileMenu, 
                _paneLocal.radarSetup.GetDeleteLogFileDelegates(),
                _paneLocal.radarSetup.DialogDeleteLogFile.Key);

            _paneLocal.radarSetup.DialogDeleteLogFile.DialogMenu = menu;
            _paneLocal.radarSetup.InitialiseRadarDeleteLogDialog();
            _paneLocal.RegisterDialog(_paneLocal.radarSetup.DialogDeleteLogFile);

            #endregion

            #region Remote Upgrade Dialog

            menu = menuController.GetMenu(ApplicationDialogMenu.UpgradeRemoteHardware,
                _paneLocal.remoteHardware.GetRemoteUpgradeDelegates(),
                _paneLocal.remoteHardware.RemoteUpgradeDialog.Key);

            _paneLocal.remoteHardware.RemoteUpgradeDialog.DialogMenu = menu;
            // Upgrade is disabled as soon as the menu is attached, before the initialiser runs;
            // the NMEA block does the same for its on/off button.
            _paneLocal.remoteHardware.RemoteUpgradeDialog.DialogMenu.GetButton("MainPanel", "btnUpgrade").State = ButtonState.Disabled;
            _paneLocal.remoteHardware.InitialiseRemoteUpgradeDialog();
            _paneLocal.RegisterDialog(_paneLocal.remoteHardware.RemoteUpgradeDialog);

            #endregion

            #region NMEA Setup Dialog

            menu = menuController.GetMenu(ApplicationDialogMenu.NmeaConfigFileMenu,
                _paneLocal.NmeaSetup.GetNMEASetupFileDelegates(),
                _paneLocal.NmeaSetup.DialogConfigureNMEASettings.Key);

            _paneLocal.NmeaSetup.DialogConfigureNMEASettings.DialogMenu = menu;
            _paneLocal.NmeaSetup.DialogConfigureNMEASettings.DialogMenu.GetButton("MainPanel", "btnOnOff").State = ButtonState.Disabled;
            _paneLocal.NmeaSetup.InitialiseNMEASetupDialog();
            _paneLocal.RegisterDialog(_paneLocal.NmeaSetup.DialogConfigureNMEASettings);

            #endregion

            #region CMap Update Dialog

            // Unlike the other blocks, the CMap progress dialog is initialised and registered
            // before its menu is built and attached, and its title is set last.
            _paneLocal.InitialiseProgressUpdateCMapDialog();
            _paneLocal.RegisterDialog(_paneLocal._dialogProgessCMapUpdate);
            menu = menuController.GetMenu(ApplicationDialogMenu.UpgradeProgressCMap,
                _paneLocal.GetProgressUpdateCMapDelegates(),
                _paneLocal._dialogProgessCMapUpdate.Key);

            _paneLocal._dialogProgessCMapUpdate.DialogMenu = menu;
            _paneLocal._dialogProgessCMapUpdate.DialogTitle = LT.Get("Updating CMap Image Is In Progress");

            #endregion

            #region Hardware Version Dialog

            menu = menuController.GetMenu(ApplicationDialogMenu.SoftwareVersionInfo,
                _paneLocal.GetSoftwareVersionDelegates(),
                _paneLocal.DialogSoftwareVersion.Key);

            _paneLocal.DialogSoftwareVersion.DialogMenu = menu;
            // This dialog gets a menu and is registered, but no initialiser is called here.
            _paneLocal.RegisterDialog(_paneLocal.DialogSoftwareVersion);

            #endregion

            #region Group Repetition Interval dialog

            menu = menuController.GetMenu(ApplicationDialogMenu.GroupRepetitionInterval,
                _paneLocal._setupDelegates.GetGroupRepetitionIntervalMethods(),
                _paneLocal._setupDelegates.DialogGroupRepetitionInterval.Key);

            _paneLocal._setupDelegates.DialogGroupRepetitionInterval.DialogMenu = menu;

            // This button is looked up by name alone rather than by panel and name as elsewhere.
            _paneLocal._setupDelegates.DialogGroupRepetitionInterval.DialogMenu.GetButton("btnOK").State = ButtonState.Disabled;
            _paneLocal.RegisterDialog(_paneLocal._setupDelegates.DialogGroupRepetitionInterval);

            #endregion

            #region AIS Filter by type dialog

            // The AIS filter, list and message list menus are keyed by fixed strings here, not by
            // reading the dialog's Key property.
            menu = menuController.GetMenu(ApplicationDialogMenu.AISFilterByType,
                _paneLocal._setupDelegates.GetAISFilterByTypeMethods(),
                "AISFilterByType");

            _paneLocal._setupDelegates.DialogAISFilterByType.DialogMenu = menu;
            _paneLocal.RegisterDialog(_paneLocal._setupDelegates.DialogAISFilterByType);

            #endregion

            #region AIS Lists dialog

            menu = menuController.GetMenu(ApplicationDialogMenu.AISList,
                _paneLocal._setupDelegates.GetAISListMenuDelegates(),
                "_dialogAISList");

            _paneLocal._setupDelegates.DialogAISList.DialogMenu = menu;
            _paneLocal.RegisterDialog(_paneLocal._setupDelegates.DialogAISList);

            #endregion

            #region AIS Messages Lists dialog

            menu = menuController.GetMenu(ApplicationDialogMenu.AISMessagesList,
                _paneLocal._setupDelegates.GetAISMessagesListMenuDelegates(),
                "_dialogAISMessagesList");

            _paneLocal._setupDelegates.DialogAISMessagesList.DialogMenu = menu;
            _paneLocal.RegisterDialog(_paneLocal._setupDelegates.DialogAISMessagesList);

            #endregion
            #region AIS Details Dialog

            menu = menuController.GetMenu(ApplicationDialogMenu.AISSourcesDetail,
                _paneLocal._setupDelegates.GetAISDetailsMenuDelegates(),
                _paneLocal._setupDelegates.DialogAISDetails.Key);

            _paneLocal._setupDelegates.DialogAISDetails.DialogMenu = menu;
            _paneLocal.RegisterDialog(_paneLocal._setupDelegates.DialogAISDetails);

            #endregion

            #region AIS Message Details Dialog

            menu = menuController.GetMenu(ApplicationDialogMenu.AISMessagesDetail,
                _paneLocal._setupDelegates.GetAISMsgDetailsMenuDelegates(),
                _paneLocal._setupDelegates.DialogAISMsgDetails.Key);

            _paneLocal._setupDelegates.DialogAISMsgDetails.DialogMenu = menu;
            _paneLocal.RegisterDialog(_paneLocal._setupDelegates.DialogAISMsgDetails);

            #endregion
            #region Event Sinks

            //AIS sources list
            AISHandler _aisHandler = SharedModuleManager.AISHandler;
            // Both handlers run on every AIS update for as long as this controller stays
            // subscribed, whether or not the lists are shown.
            _aisHandler.AISUpdateEvent += new AISUpdateDelegate(AISHandler_AISUpdateEvent);

            //AIS messages list
            _aisHandler.AISUpdateSafetyMessageEvent += new AISUpdateSafetyMessageDelegate(AISHandler_AISUpdateSafetyMessageEvent);


            #endregion
        }

        //Update when an AIS message arrives.
        void AISHandler_AISUpdateSafetyMessageEvent(object sender, AISUpdateSafetyMessageEventArgs e)
        {
            try
            {
                // Any exception from the refresh is swallowed, so it never propagates back into
                // the AIS handler that raised the event.
                UpdateAISSafetyMessages();
            }
            catch { }
        }

        //Only update if visible
        void UpdateAISList()
        {
            //Exit if can't update gui
            if (_paneLocal == null || _paneLocal._setupDelegates.DialogAISList == null || _paneLocal._setupDelegates.DialogAISList.IsDisposed || !_paneLocal._setupDelegates.DialogAISList.Visible) return;

            // Reached only when the list dialog exists, is not disposed and is visible; a hidden
            // list is not refreshed and keeps what it last received. The sorted source strings and
            // the selected source key are passed in one call.
            AISHandler aisHandler = SharedModuleManager.AISHandler;
            _paneLocal._setupDelegates.DialogAISList.UpdateAISList(aisHandler.GetSortedAISSourcesStrings(), aisHandler.SelectedAISSourceKey);
        }

        //Only update if visible
        void UpdateAISSafetyMessages()
        {
            //Exit if can't update gui
            if (_paneLocal == null || _paneLocal._setupDelegates.DialogAISMessagesList == null || _paneLocal._setupDelegates.DialogAISMessagesList.IsDisposed || !_paneLocal._setupDelegates.DialogAISMessagesList.Visible) return;

            // Uses the same visibility check as UpdateAISList, with the sorted message strings and
            // the selected message key.
            AISHandler aisHandler = SharedModuleManager.AISHandler;
            _paneLocal._setupDelegates.DialogAISMessagesList.UpdateAISList(aisHandler.GetSortedAISMessagesStrings(), aisHandler.SelectedAISMsgKey);
        }

        void AISHandler_AISUpdateEvent(object sender, AISUpdateDataEventArgs e)
        {
            try
            {
                // Exceptions are discarded here as well, so a failed refresh does not reach the
                // event source.
                UpdateAISList();
            }
            catch (Exception)
            { }
        }

        protected override void Dispose(bool disposing)
        {
            // The handler is fetched from SharedModuleManager again rather than stored. Setup and
            // Dispose reach the same handler only if that property returns the same object both
            // times.
            AISHandler _aisHandler = SharedModuleManager.AISHandler;
            // Removing a newly built delegate works because C# delegate removal matches by target
            // and method, not by instance. The handler methods named here must stay the ones
            // subscribed in SetUpDialogs.
            _aisHandler.AISUpdateEvent -= new AISUpdateDelegate(AISHandler_AISUpdateEvent);
            _aisHandler.AISUpdateSafetyMessageEvent -= new AISUpdateSafetyMessageDelegate(AISHandler_AISUpdateSafetyMessageEvent);


            // Unsubscribing happens before the base cleanup and whatever the value of disposing.
            base.Dispose(disposing);	

        }
    }
}
