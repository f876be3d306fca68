/*
 * Runs the radar log deletion dialog. It lists the files in the configured radar log folder in a
 * two-column grid and deletes the ones the user selects. The dialog is created lazily by the
 * DialogDeleteLogFile getter, which must run before InitialiseRadarDeleteLogDialog because that
 * method uses the field directly. GetDeleteLogFileDelegates supplies the Return and Delete
 * handlers for the dialog's menu. Return raises DialogClosed with the dialog key; Delete removes
 * files and their rows, then disables the delete button until a row is selected again.
 */
using System;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.UI;
using System.IO;
using System.Collections;
using Torrimex.Toolkit.ExceptionManagement;
using Torrimex.Navsuite.SharedLocalModules;
using Torrimex.Toolkit.LanguageTranslation;
using System.Net.NetworkInformation;
using Torrimex.Navsuite.EventMediator;
using Torrimex.Navsuite.Logging;
using System.Diagnostics;
using System.Timers;

namespace Torrimex.Navsuite.Applications.Dialog.SetUp
{
    public class RadarSetup
    {
        #region Delete Radar Log Files Methods
        /// <summary>
        /// Radar 
        /// </summary>
        public NavScrollingGridDialog DialogDeleteLogFile
        {
            get
            {
                // Created on first access, so reading Key or DialogMenu through this property
                // brings the dialog into being.
                if (_dialogDeleteLogFile == null)
                {
                    _dialogDeleteLogFile = new NavScrollingGridDialog("DeleteLog");
                }
                return _dialogDeleteLogFile;
            }
            set { _dialogDeleteLogFile = value; }
        }

        /// <summary>
        /// This event fires when a UI control requests to close
        /// </summary>
        public event DialogClosedDelegate DialogClosed
        {
            add { _dialogClosedEvents += value; }
            remove { _dialogClosedEvents -= value; }
        }

        /// <summary>
        /// Dispatches the DialogClosed event.
        /// </summary>
        /// <param name="e"></param>
        public virtual void OnDialogClosed(DialogClosedEventArgs e)
        {
            if (_dialogClosedEvents != null)
            {
                _dialogClosedEvents(this, e);
            }
        }

        /// <summary>
        /// The list holds the Return handler first and the Delete handler second;
        /// AppSelectorController passes it to GetMenu along with the dialog key.
        /// </summary>
        public ArrayList GetDeleteLogFileDelegates()
        {
            ArrayList retlst = new ArrayList();
            retlst.Add(new MultiChangedEventHandler(DeleteLogFileReturn));
            retlst.Add(new MultiChangedEventHandler(DeleteLogFileDelete));
            return retlst;
        }

        public void InitialiseRadarDeleteLogDialog()
        {
            _dialogDeleteLogFile.DialogTitle = LT.Get("Select A Log File To Delete");

            // Two columns sharing the width 70/30, holding the file name and the size.
            float[] columns = new float[] { 0.7f, 0.3f };
            _dialogDeleteLogFile.GridInitialise(2, 45, columns);
        }

        public void PopulateRadarLogFiles()
        {
            if (null == _dialogDeleteLogFile)
                return;

            _dialogDeleteLogFile.GridDeleteAllRows();

            string radarLogPath = string.Empty;

            // If reading the location throws ApplicationException, the error is traced and the
            // path stays empty. The grid is then left empty, and neither the delete button nor the
            // row handler is touched.
            try
            {
                radarLogPath = AppSettingsHelper.RadarLogFileLocation;
            }
            catch(ApplicationException access)
            {
                TraceLogFilter.Default.WriteLine(TraceLevel.Error, access.Message);
            }

            if (radarLogPath != string.Empty)
            {
                DirectoryInfo dirinfo = new DirectoryInfo(radarLogPath);
                if (dirinfo.Exists)
                {
                    foreach (FileInfo info in dirinfo.GetFiles())
                    {
                        string[] graphRow = new string[2];

                        graphRow[0] = info.Name;

                        if (info.Length == 0)
                        {
                            graphRow[1] = "0KB";

                        }
                        else
                        {
                            // Sizes count 1000 bytes per KB with integer division, and any
                            // non-empty file shows at least 1KB. Examples: 0 bytes gives "0KB",
                            // 500 bytes gives 0 and so "1KB", and 2,500 bytes gives "2KB".
                            int filesize = (int)(info.Length / 1000);
                            if (filesize == 0)
                            {
                                graphRow[1] = "1KB";
                            }
                            else
                            {
                                graphRow[1] = filesize.ToString() + "KB";
                            }
                        }

                        // The full path is stored as the row code, which DeleteLogFileDelete reads
                        // back through GridSelectedRowCodes.
                        _dialogDeleteLogFile.GridAddRow(info.FullName, graphRow);
                    }

                    _dialogDeleteLogFile.GridScrollToTop();
                }

                // No row is selected after a refill, so delete starts disabled; the row-selected
                // handler enables it.
                DialogDeleteLogFile.DialogMenu.GetButton("MainPanel", "btnDelete").State = ButtonState.Disabled;

                _dialogDeleteLogFile.GridRowSelected += new GridRowClickedEventHandler(_dialogDeleteLogFile_GridRowSelected);
            }
        }

        private void _dialogDeleteLogFile_GridRowSelected(object sender, GridRowSelectedEventArgs e)
        {
            // The delete button is enabled only while at least one row is selected.
            if (_dialogDeleteLogFile.GridSelectedRowCodes().Length > 0)
            {
                DialogDeleteLogFile.DialogMenu.GetButton("MainPanel", "btnDelete").State = ButtonState.Released;
            }
            else
            {
                DialogDeleteLogFile.DialogMenu.GetButton("MainPanel", "btnDelete").State = ButtonState.Disabled;
            }
        }

        private void DeleteLogFileReturn(object sender, MultiChangedEventArgs e)
        {
            //tell Application to dispose of this Object
            OnDialogClosed(new DialogClosedEventArgs(_dialogDeleteLogFile.Key));
        }

        private void DeleteLogFileDelete(object sender, MultiChangedEventArgs e)
        {
            try
            {
                // Missing and read-only files are skipped and keep their rows. An IOException on
                // one file is published and the loop moves on. Any other exception ends the loop
                // and is published by the outer catch.
                foreach (string filename in _dialogDeleteLogFile.GridSelectedRowCodes())
                {
                    FileInfo info = new FileInfo(filename);

                    if (info.Exists)
                    {
                        if (!info.IsReadOnly)
                        {
                            try
                            {
                                info.Delete();
                                // Drops the grid row for the current selection after each
                                // successful delete.
                                _dialogDeleteLogFile.GridDeleteCurrentSelectedRow();
                            }
                            catch (IOException E)
                            {
                                ExceptionManager.Publish(E);
                            }
                        }
                    }
                }

                DialogDeleteLogFile.DialogMenu.GetButton("MainPanel", "btnDelete").State = ButtonState.Disabled;
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
            }
        }

        #endregion
        #region Private Global Declarations

        /// <summary>
        /// This dialog instance.
        /// </summary>
        private NavScrollingGridDialog _dialogDeleteLogFile;

        /// <summary>
        /// Stores the list of objects to receive dialog closed events.
        /// </summary>
        private DialogClosedDelegate _dialogClosedEvents;

        #endregion
    }
}
