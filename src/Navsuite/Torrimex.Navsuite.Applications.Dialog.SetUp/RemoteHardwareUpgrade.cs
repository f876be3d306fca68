using System;
using System.Collections;
using System.Runtime.InteropServices;

using Torrimex.Navsuite.Applications.Entertainment;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.LogicalDiskHelpers;
using Torrimex.Navsuite.NetworkModuleUpgrader;
using Torrimex.Toolkit.ExceptionManagement;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Applications.Dialog.SetUp
{
    /// <summary>
    /// Lists network modules found by the RemoteUpgCore native library and upgrades the selected
    /// one from a file on a removable drive. Native callbacks are passed to the GUI thread before
    /// they touch the grid.
    /// </summary>
    public class RemoteHardwareUpgrade
    {

        /// <summary>
        /// Message event delegate. 
        /// </summary>
        public delegate void OnShowMessageDelegate(ShowMessageEventArgs e);

        /// <summary>
        /// busypane event delegate.
        /// </summary>
        public delegate void OnShowBusyPaneDelegate(ShowBusyPaneEventArgs e);

        /// <summary>
        /// Set dialog percentage
        /// </summary>
        /// <param name="showPercentage"></param>
        /// <param name="percentage"></param>
        public delegate void OnSetDialogPercentageDelegate(bool showPercentage, string percentage);


        /// <summary>
        /// Delegate for ShowMessage events
        /// </summary>
        public event ShowMessageDelegate ShowMessage;

        /// <summary>
        /// Raises ShowMessage events
        /// </summary>
        /// <param name="e"></param>
        public virtual void OnShowMessage(ShowMessageEventArgs e)
        {
            if (ShowMessage != null)
                ShowMessage(this, e);
        }

        /// <summary>
        /// Delegate for ShowBusyPane events
        /// </summary>
        public event ShowBusyPaneDelegate ShowBusyPane;

        /// <summary>
        /// Raises ShowBusyPane events
        /// </summary>
        /// <param name="e"></param>
        public virtual void OnShowBusyPane(ShowBusyPaneEventArgs e)
        {
            if (ShowBusyPane != null)
                ShowBusyPane(this, e);
        }

        /// <summary>
        /// Delegate used for event from dialog model used to communicate 
        /// the copy percentage to display on the dialog view.
        /// </summary>
        public event ShowCopyPercentageDelegate ShowCopyPercentage;

        /// <summary>
        /// Raises ShowCopyPercentage events
        /// </summary>
        /// <param name="showPercentage"></param>
        /// <param name="percentage"></param>
        public virtual void OnSetDialogPercentage(bool showPercentage, string percentage)
        {
            if (this.ShowCopyPercentage != null)
                this.ShowCopyPercentage(showPercentage, percentage);
        }

       
        
        /// <summary>
        /// Keeping the callback delegates in fields holds them for the lifetime of this object. A
        /// delegate handed to native code as a function pointer must not be garbage collected while
        /// native code may still call it.
        /// </summary>
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public RemoteUpgCore.DetectedDeviceHandler detectedDeviceHandler;
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public RemoteUpgCore.FeedbackHandler feedbackHandler;
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public RemoteUpgCore.TransferProgressHandler transferProgressHandler;

        /// <summary>
        /// Session handle from RU_Init. It is used by every later RU_ call and released by
        /// RU_Shutdown when the dialog is disposed.
        /// </summary>
        private int handle;

        private NavScrollingGridDialog _RemoteUpgradeDialog;

        public NavScrollingGridDialog RemoteUpgradeDialog
        {
            get 
            {
                // The row-selected and Disposed handlers are attached only when this getter
                // creates the dialog. A dialog supplied through the setter gets neither.
                if (_RemoteUpgradeDialog == null)
                {
                    _RemoteUpgradeDialog = new NavScrollingGridDialog("RemoteUpgrade");
                    
                    _RemoteUpgradeDialog.GridRowSelected += new GridRowClickedEventHandler(_RemoteUpgradeDialog_GridRowSelected);
                    _RemoteUpgradeDialog.Disposed += new EventHandler(_RemoteUpgradeDialog_Disposed);
                }
                return _RemoteUpgradeDialog; 
            }
            set { _RemoteUpgradeDialog = value; }
        }

        void _RemoteUpgradeDialog_Disposed(object sender, EventArgs e)
        {
            RemoteUpgCore.RU_Shutdown(this.handle);
        }

        /// <summary>
        /// Upgrade is disabled first and re-enabled only when a row is selected and its platform's
        /// upgrade file exists on a removable drive. The check runs only on selection, so a drive
        /// inserted later needs a new selection.
        /// </summary>
        void _RemoteUpgradeDialog_GridRowSelected(object sender, GridRowSelectedEventArgs e)
        {
            // Disable the upgrade button
            _RemoteUpgradeDialog.DialogMenu.GetButton("MainPanel", "btnUpgrade").State = ButtonState.Disabled;
            
            if ((e.NumRowsSelected) > 0)
            {
                //Check whether we have found the required upgrade file
                bool validFileFound = CheckValidUpgradeFileFound();
                if (validFileFound == true)
                {
                    _RemoteUpgradeDialog.DialogMenu.GetButton("MainPanel", "btnUpgrade").State = ButtonState.Enabled;
                }
            }
        }
       
        /// <summary>
        /// Delegate for dialog closed events
        /// </summary>
        public event DialogClosedDelegate DialogClosed;

        /// <summary>
        /// trigger the dialog closed event
        /// </summary>
        /// <param name="e"></param>
        public virtual void OnDialogClosed(DialogClosedEventArgs e)
        {
            if (DialogClosed != null)
                DialogClosed(this, e);
        }
        public RemoteHardwareUpgrade() 
        {
                                       
        }
        public ArrayList GetRemoteUpgradeDelegates()
        {
            ArrayList retList = new ArrayList();
            retList.Add(new MultiChangedEventHandler(RemoteUpgradeReturn));
            retList.Add(new MultiChangedEventHandler(DoUpgrade));
            retList.Add(new MultiChangedEventHandler(RefreshNetworkDevices));
            return retList;
        }
        /// <summary>
        /// Precondition: the dialog exists. The five columns are address, platform type, OS
        /// version, serial number and software version. Handlers are combined with +=, so a second
        /// call would make each callback fire twice. Discovery starts at once and results arrive
        /// through OnDeviceDetected.
        /// </summary>
        public void InitialiseRemoteUpgradeDialog()
        {
            _RemoteUpgradeDialog.DialogTitle = LT.Get("Network Module Firmware");
            _RemoteUpgradeDialog.GridInitialise(5, 45);


            RemoteUpgCore.InstallCallbacks ic = new RemoteUpgCore.InstallCallbacks();
            this.detectedDeviceHandler += new RemoteUpgCore.DetectedDeviceHandler(OnDeviceDetected);
            this.transferProgressHandler += new RemoteUpgCore.TransferProgressHandler(OnTransferProgressRcvd);
            this.feedbackHandler += new RemoteUpgCore.FeedbackHandler(OnFeedbackRecvd);

            ic.detectedDeviceHandler = detectedDeviceHandler;
            ic.transferProgressHandler = transferProgressHandler;
            ic.feedbackHandler = feedbackHandler;

            handle = RemoteUpgCore.RU_Init(ref ic);
            RemoteUpgCore.RU_DiscoverDevices(handle);
        }
        void RemoteUpgradeReturn(object sender, MultiChangedEventArgs e)
        {
            OnDialogClosed(new DialogClosedEventArgs(_RemoteUpgradeDialog.Key));
        }

        /// <summary>
        /// Only the first selected row is upgraded. Its column 1 (platform type) picks the file and
        /// its row code (device address) identifies the device to the library.
        /// </summary>
        void DoUpgrade(object sender, MultiChangedEventArgs e)
        {
            string[] aSelectedRowCodes = _RemoteUpgradeDialog.GridSelectedRowCodes();

            if (aSelectedRowCodes != null && aSelectedRowCodes.Length > 0)
            {
                // Determine the upgrade file path
                string upgradeFile = GetUpgradeFilePath(_RemoteUpgradeDialog.GridGetCellText(aSelectedRowCodes[0], 1));
                if (upgradeFile != string.Empty)
                {
                    // Display the busy pane
                    OnShowBusyPane(new ShowBusyPaneEventArgs("Busy", _RemoteUpgradeDialog.Key, "UpgradeHardware"));
                    // Do the upgrade
                    RemoteUpgCore.RU_UpgradeDevice(this.handle, aSelectedRowCodes[0], upgradeFile);
                }
                else
                {
                    // Display an error message
                    OnShowMessage(new ShowMessageEventArgs(LT.Get("No suitable upgrade file found"), LT.Get("Remote Upgrade"), string.Empty, LT.Get("Ok"), new NavMessageResponseDelegate (OnReturnFromUpgradeFailed)));
                }
            }
        }

        void RefreshNetworkDevices(object sender, MultiChangedEventArgs e)
        {
            DoRefreshList();
        }


        /// <summary>
        /// The grid is emptied and Upgrade disabled before rediscovery. Rows come back one at a
        /// time as detection callbacks arrive.
        /// </summary>
        public void DoRefreshList()
        {
            _RemoteUpgradeDialog.GridDeleteAllRows();
            _RemoteUpgradeDialog.DialogMenu.GetButton("MainPanel", "btnUpgrade").State = ButtonState.Disabled;
            RemoteUpgCore.RU_DiscoverDevices(this.handle);
        }

        /// <summary>
        /// Event handler to respond to the close of the upgrade failed message dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnReturnFromUpgradeFailed(object sender, NavMessageResponseEventArgs e)
        {

        }

        /// <summary>
        /// Only "Radar" and "Sounder" map to an upgrade file. For any other type, file stays empty,
        /// the combined path is the drive root, and File.Exists is false for a directory, so the
        /// result is empty. The first drive holding the file wins. Empty is returned when none does
        /// or an exception is published.
        /// </summary>
        private string GetUpgradeFilePath(string device) 
        {
            string file = string.Empty;
            string PathName = string.Empty;
            try
            {  
                //Get the file that needs upgrading based on the device
                if (device == "Radar") 
                {
                    file = AppSettingsHelper.RadarUpgradeFile;
                }
                else if (device == "Sounder") 
                {
                    file = AppSettingsHelper.SounderUpgradeFile;
                }
             

                // Look through the removable drives looking for the upgradefile
                var RemovableDrives = RemovableDriveHelper.Instance.RemovableDrivesAsArray;
                foreach (string removableDrive in RemovableDrives)
                {
                    string fileFullPath = System.IO.Path.Combine(removableDrive, file);
                    if (System.IO.File.Exists(fileFullPath))
                    {
                        PathName = fileFullPath;
                        break;
                    }
                }
            } 
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
            }
            return PathName;
        }

        /// <summary>
        /// Searches removable drives to see if the file required for the hardware being 
        /// upgraded is present. Returns true if found and false if not found.
        /// </summary>
        /// <returns></returns>
        private bool CheckValidUpgradeFileFound()
        {
            bool validFileFound = false;
            string[] aSelectedRowCodes = _RemoteUpgradeDialog.GridSelectedRowCodes();

            if (aSelectedRowCodes != null && aSelectedRowCodes.Length > 0)
            {
                // Determine the upgrade file path
                string upgradeFile = GetUpgradeFilePath(_RemoteUpgradeDialog.GridGetCellText(aSelectedRowCodes[0], 1));
                if ((upgradeFile.Length) > 0)
                {
                    validFileFound = true;
                }
            }
            return validFileFound;
        }

        /// <summary>
        /// Delegate wrapper for callback function.
        /// Used to cross callback thread boundaries to be thread-safe.
        /// Note that "handle" and "details" parameters are only used here for the sake of syntactical compatibility and aren't part of any encapsulation
        /// </summary>
        private delegate void DelegateOnDeviceDetected(int handle, ref RemoteUpgCore.DeviceDetails details);

        /// <summary>
        /// The handle and details are packed in the delegate's parameter order, because the invoke
        /// passes the array as its arguments.
        /// </summary>
        private void OnDeviceDetected(int handle, ref RemoteUpgCore.DeviceDetails details)
        {
            object[] deviceDetectedMsgParams = new object[2];
            deviceDetectedMsgParams[0] = handle;
            deviceDetectedMsgParams[1] = details;

            SingletonApplicationContext.Invoke(new DelegateOnDeviceDetected(GuiOnDeviceDetected), true, deviceDetectedMsgParams);
        }

        /// <summary>
        /// Delegate wrapper for callback function.
        /// Used to cross callback thread boundaries to be thread-safe.
        /// Note that "handle" parameter is only used here for the sake of syntactical compatibility and isn't part of any encapsulation
        /// </summary>
        private delegate void DelegateOnTransferProgressRcvd(int handle, int progress, int total);

        /// <summary>
        /// Same packing as OnDeviceDetected: handle, progress, total.
        /// </summary>
        private void OnTransferProgressRcvd(int handle, int progress, int total)
        {
            object[] transferProgressMsgParams = new object[3];
            transferProgressMsgParams[0] = handle;
            transferProgressMsgParams[1] = progress;
            transferProgressMsgParams[2] = total;

            SingletonApplicationContext.Invoke(new DelegateOnTransferProgressRcvd(GuiOnTransferProgressRcvd), true, transferProgressMsgParams);
        }

        /// <summary>
        /// Delegate wrapper for callback function.
        /// Used to cross callback thread boundaries to be thread-safe.
        /// Note that "handle" parameter is only used here for the sake of syntactical compatibility and isn't part of any encapsulation
        /// </summary>
        private delegate void DelegateOnFeedbackRecvd(int handle, int severity, string msg);

        private void OnFeedbackRecvd(int handle, int severity, string msg)
        {
            object[] feedbackMsgParams = new object[3];
            feedbackMsgParams[0] = handle;
            feedbackMsgParams[1] = severity;
            feedbackMsgParams[2] = msg;

            SingletonApplicationContext.Invoke(new DelegateOnFeedbackRecvd(GuiOnFeedbackRecvd), true, feedbackMsgParams);
        }

        /// <summary>
        /// Responds to device detection by callback in the library
        /// </summary>
        private void GuiOnDeviceDetected(int handle, ref RemoteUpgCore.DeviceDetails details)
        {
            // Tag to see if the device has already been found earier
            bool existingDevice = false;

            // Go through the list and check if the device is already there
            foreach (NavGridRow row in _RemoteUpgradeDialog.GridRows())
            {
                // Check the device's IP address against the one sent
                if (row.Code == details.address)
                {
                    // Update values
                    row.Cells[1].Text = details.platformType;
                    row.Cells[2].Text = details.osVersion;
                    row.Cells[3].Text = details.serialNum;
                    row.Cells[4].Text = details.softwareVersion;

                    existingDevice = true;
                    break;
                }
            }

            // Rows are keyed by device address. A device found again updates its row in place
            // instead of adding a duplicate.
            if (!existingDevice)
            {
                string[] cellTexts = new string[5];
                cellTexts[0] = details.address;
                cellTexts[1] = details.platformType;
                cellTexts[2] = details.osVersion;
                cellTexts[3] = details.serialNum;
                cellTexts[4] = details.softwareVersion;

                // New device - add to list
                _RemoteUpgradeDialog.GridAddRow(details.address, cellTexts);
            }
        }

        /// <summary>
        /// Responds to transfer progress by callback in the library.
        /// Simply updates the progress monitor
        /// </summary>
        private void GuiOnTransferProgressRcvd(int handle, int progress, int total)
        {
            // Calculate progress value
            decimal progressValue = ((decimal)progress / (decimal)total) * 100;
            // Example: 512 of 2048 gives 25%. Math.Round on a decimal rounds halves to even, so
            // 12.5 shows as 12%. total must be non-zero, since decimal division by zero throws.
            progressValue = Math.Round(progressValue, 0);
            string percentageComplete = progressValue.ToString() + "%";

            // Publish the new percentage value
            OnSetDialogPercentage(true, percentageComplete);
        }

        /// <summary>
        /// Responds to feedback from library about its operations.
        /// Errors are passed back to the user directly.
        /// </summary>
        private void GuiOnFeedbackRecvd(int handle, int severity, string msg)
        {
            // Severity codes: 1 error, 2 and 3 text shown in the percentage area, 4 transfer
            // finished, 5 ignored, anything else clears the percentage.
            switch (severity)
            {
                // Error
                case 1:
                    OnShowBusyPane(new ShowBusyPaneEventArgs(_RemoteUpgradeDialog.Key, "Busy", "UpgradeHardware"));
                    // We can re-enable the grid here to allow another attempt
                    _RemoteUpgradeDialog.GridSetRowSelectedAll(false, true);
                    OnShowMessage(new ShowMessageEventArgs(msg, "Error", string.Empty, "Ok", null));
                    break;
                // Info and Warning messages are shown on the dialog
                case 2:
                case 3:
                    OnSetDialogPercentage(true, msg);
                    break;
                // Transfer completed
                case 4:
                    // Refreshing the list after completion clears the grid and rediscovers
                    // devices, so each row shows the version the device reports after the upgrade.
                    OnSetDialogPercentage(false, string.Empty);
                    
                    OnShowBusyPane(new ShowBusyPaneEventArgs(_RemoteUpgradeDialog.Key, "Busy", "UpgradeHardware"));
                    DoRefreshList();
                    break;
                // Severity 5 deliberately leaves the dialog unchanged.
                case 5:
                    break;
                // Unknown
                default:
                    OnSetDialogPercentage(false, string.Empty);
                    
                    OnShowBusyPane(new ShowBusyPaneEventArgs(_RemoteUpgradeDialog.Key, "Busy", "UpgradeHardware"));
                    break;
            }
        }
    }

}
