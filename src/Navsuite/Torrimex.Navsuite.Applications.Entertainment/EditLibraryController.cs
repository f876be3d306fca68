/*
 * Edits the music and video libraries through five grid dialogs and a busy dialog, and raises
 * ShowMessage and ShowBusyPane so its pane shows messages and switches dialogs; with no handler
 * attached, neither event does anything. PopulateLibraryTree reads both libraries into _dsLibrary,
 * and Fill lists one kind in a dialog. Each grid row's code is the file's full path, so delete,
 * rename and choose-image act on that path. LoadFromPortable reads the removable drives into
 * _dsPortable and marks each file by looking up its target path in _dsLibrary, so the library must
 * be read first for those marks to be right. DoCopy hides and later restores the dialog named by
 * CurrentDialog, so that key must be set before a copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Torrimex.Navsuite.Applications.Common;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.LogicalDiskHelpers;
using Torrimex.Navsuite.ServerStatusTracking;
using Torrimex.Navsuite.SetupProperties;
using Torrimex.Toolkit.LanguageTranslation;
using ButtonState = Torrimex.Navsuite.Common.UI.ButtonState;

namespace Torrimex.Navsuite.Applications.Entertainment
{
    /// <summary>
    /// The dialogs that edit the music and video libraries: list them, delete files, rename videos,
    /// choose an album's image, copy media from a portable drive, and set where the libraries are.
    /// A library's location is a folder of a device of the network, \\device\Media\Music or
    /// \\device\Media\Video; on this machine the Media share is the folder the MediaFolder setting names.
    /// Music is kept as Artist\Album\track, an album's image as Folder.jpg (or .png, .bmp) beside its tracks.
    /// </summary>
    public class EditLibraryController
    {
        /// <summary>
        /// These names are joined into \\device\Media\Music by DoSetLocation and matched back by
        /// LibraryRoot. They are also the Kind values stored in rows and the folder names read at a
        /// portable drive's root.
        /// </summary>
        private const string MediaShare = "Media";
        private const string Music = "Music";
        private const string Video = "Video";
        /// <summary>
        /// Files lowercases each file's extension before the Contains test, so ".MP3" matches too.
        /// </summary>
        private static readonly string[] MusicTypes = { ".mp3", ".wma", ".wav" };
        private static readonly string[] VideoTypes = { ".avi", ".mpg", ".mpeg", ".wmv", ".mp4" };
        /// <summary>
        /// DoSelectImage also uses this list to pick which old Folder.* files it deletes.
        /// </summary>
        private static readonly string[] ImageTypes = { ".jpg", ".jpeg", ".png", ".bmp" };

        private readonly PaneBaseControl _pane;
        private readonly NavScrollingGridDialog _dialogSetMediaLocation = new NavScrollingGridDialog("SetMediaLocation");
        private readonly NavScrollingGridDialog _dialogCopyFromPortable = new NavScrollingGridDialog("CopyFromPortable");
        private readonly NavScrollingGridDialog _dialogEditMusicLibrary = new NavScrollingGridDialog("EditMusic");
        private readonly NavScrollingGridDialog _dialogEditVideoLibrary = new NavScrollingGridDialog("EditVideo");
        private readonly NavScrollingGridDialog _dialogChooseImage = new NavScrollingGridDialog("ChooseImage");
        private readonly NavBusyDialog _dialogBusy = new NavBusyDialog();
        /// <summary>
        /// Holds the new name for a rename. The video dialog's row-selected handler fills it with
        /// the selected file's name.
        /// </summary>
        private readonly TextBox _videoName = new TextBox();
        /// <summary>
        /// _dsLibrary holds both kinds of the libraries; _dsPortable holds only the files found on
        /// removable drives.
        /// </summary>
        private readonly MusicLibrary _dsLibrary = new MusicLibrary();
        private readonly MusicLibrary _dsPortable = new MusicLibrary();
        private string _currentDialog = string.Empty;
        private bool _editMusicShowChooseImage;
        /// <summary>
        /// The album folder of the track chosen in DoChooseAlbumImage; DoSelectImage writes the
        /// image there.
        /// </summary>
        private string _imageFolder;

        /// <summary>
        /// Raised to show a message over the pane.
        /// </summary>
        public event ShowMessageDelegate ShowMessage;

        /// <summary>
        /// Raised to hide one dialog and show another (e.g. the busy dialog while files are copied).
        /// </summary>
        public event ShowBusyPaneDelegate ShowBusyPane;

        /// <param name="pane">The pane the dialogs are shown in.</param>
        public EditLibraryController(PaneBaseControl pane)
        {
            _pane = pane;
            _videoName.Name = "txtVideoName";
            _videoName.Dock = DockStyle.Bottom;
            _dialogEditVideoLibrary.Controls.Add(_videoName);
            // Moves the text box to the front of the z-order, which in Windows Forms also decides
            // the order in which docked controls take their edges.
            _videoName.BringToFront();
            // With no row selected, the set-location button goes Inactive, while the other
            // dialogs' buttons go Disabled.
            _dialogSetMediaLocation.GridRowSelected += (s, e) => Enable(_dialogSetMediaLocation, e.NumRowsSelected > 0, ButtonState.Inactive, "btnSetLocation");
            _dialogEditMusicLibrary.GridRowSelected += (s, e) => Enable(_dialogEditMusicLibrary, e.NumRowsSelected > 0, ButtonState.Disabled, "btnEdit", "btnDelete");
            _dialogChooseImage.GridRowSelected += (s, e) => Enable(_dialogChooseImage, e.NumRowsSelected > 0, ButtonState.Disabled, "btnSelect");
            _dialogEditVideoLibrary.GridRowSelected += (s, e) =>
            {
                Enable(_dialogEditVideoLibrary, e.NumRowsSelected > 0, ButtonState.Disabled, "btnEdit", "btnDelete");
                // The row code is a full path, so e.g. \\DEN\Media\Video\Films\Trip.avi puts
                // "Trip" in the box.
                _videoName.Text = e.NumRowsSelected > 0 ? Path.GetFileNameWithoutExtension(e.SelectedRowCode) : string.Empty;
            };
        }

        #region Dialogs and state
        public NavDialog dialogSetMediaLocation
        {
            get { return _dialogSetMediaLocation; }
        }

        public NavDialog dialogCopyFromPortable
        {
            get { return _dialogCopyFromPortable; }
        }

        public NavDialog dialogEditMusicLibrary
        {
            get { return _dialogEditMusicLibrary; }
        }

        public NavDialog dialogEditVideoLibrary
        {
            get { return _dialogEditVideoLibrary; }
        }

        public NavDialog dialogChooseImage
        {
            get { return _dialogChooseImage; }
        }

        /// <summary>
        /// The busy dialog shown while files are copied (key "Busy").
        /// </summary>
        public NavBusyDialog dialogBusy
        {
            get { return _dialogBusy; }
        }

        /// <summary>
        /// Key of the dialog being worked in: the busy dialog hides it while it is shown.
        /// </summary>
        public string CurrentDialog
        {
            set { _currentDialog = value ?? string.Empty; }
        }

        /// <summary>
        /// The music library's Edit is showing the choose-image dialog: its end shows the music library
        /// again. A new launch of the music library clears it.
        /// </summary>
        public bool EditMusicShowChooseImage
        {
            set { _editMusicShowChooseImage = value; }
        }
        #endregion

        #region Menu delegates
        public ArrayList GetMediaLocationMenuDelegates()
        {
            // Each list holds a dialog's actions, ending with a return or end handler. Delete is
            // wrapped in lambdas so one method serves whichever dialog the lambda captures.
            return new ArrayList { new MultiChangedEventHandler(DoSetLocation), new MultiChangedEventHandler(DoReturn) };
        }

        public ArrayList GetCopyToPortableMenuDelegates()
        {
            return new ArrayList { new MultiChangedEventHandler(DoCopy), new MultiChangedEventHandler(DoReturn) };
        }

        public ArrayList GetDialogEditVideoFileMenuDelegates()
        {
            return new ArrayList { new MultiChangedEventHandler(DoRenameVideo), new MultiChangedEventHandler((s, e) => Delete(_dialogEditVideoLibrary)), new MultiChangedEventHandler(DoReturn) };
        }

        public ArrayList GetDialogModifyMusicFileMenuDelegates()
        {
            return new ArrayList { new MultiChangedEventHandler(DoChooseAlbumImage), new MultiChangedEventHandler((s, e) => Delete(_dialogEditMusicLibrary)), new MultiChangedEventHandler(DoReturn) };
        }

        public ArrayList GetChooseImageMenuDelegates()
        {
            // The second entry ends choose-image without changing the album's image.
            return new ArrayList { new MultiChangedEventHandler(DoSelectImage), new MultiChangedEventHandler((s, e) => EndChooseImage()) };
        }
        #endregion

        #region Initialisation
        public void InitialiseSetMediaLocationDialog()
        {
            Initialise(_dialogSetMediaLocation, "Set Media Location", "Device", "Media Location");
        }

        public void InitialisePortableDriveDialog()
        {
            Initialise(_dialogCopyFromPortable, "Copy From Portable Drive", "Type", "File", "Library");
        }

        public void InitialiseVideoDialog()
        {
            Initialise(_dialogEditVideoLibrary, "Video Library", "Folder", "Video");
        }

        public void InitialiseEditMusicFileDialog()
        {
            Initialise(_dialogEditMusicLibrary, "Music Library", "Album", "Track");
        }

        public void InitialiseChooseImageDialog()
        {
            Initialise(_dialogChooseImage, "Choose Image", "Image", "Portable Drive");
        }

        private static void Initialise(NavScrollingGridDialog dialog, string title, params string[] columns)
        {
            // The column count comes from the number of names given, and the title and header
            // names are translated with LT.Get.
            dialog.DialogTitle = LT.Get(title);
            dialog.GridInitialise(columns.Length, 45);
            dialog.GridAddHeaderRow(string.Empty, columns.Select(LT.Get).ToArray());
        }
        #endregion

        #region Media location
        /// <summary>
        /// Lists the devices the media can be stored on: this machine and the known nodes of the network.
        /// </summary>
        public void GetNetworkDevices()
        {
            // Only the music location is read, since DoSetLocation always points both libraries at
            // the same device.
            string current = DeviceOf(GlobalProperties.Instance.EntertainmentMusicLibraryLocation);
            // Node names plus this machine, de-duplicated ignoring case, so this machine is listed
            // once even when it is also a node.
            IEnumerable<string> devices = NodeStatusRegister.Instance.GetNodeStatusTable().Keys.Cast<string>()
                .Concat(new[] { Environment.MachineName }).Distinct(StringComparer.OrdinalIgnoreCase);
            _dialogSetMediaLocation.GridDeleteAllRows();
            foreach (string device in devices.OrderBy(d => d))
            {
                bool isCurrent = string.Equals(device, current, StringComparison.OrdinalIgnoreCase);
                // The row code is the device name, which DoSetLocation reads back; the current
                // device is marked in the second column.
                _dialogSetMediaLocation.GridAddRow(device, new[] { device, isCurrent ? LT.Get("Current") : string.Empty });
            }
        }

        private void DoSetLocation(object sender, MultiChangedEventArgs e)
        {
            string device = _dialogSetMediaLocation.GridSelectedRowCodes().FirstOrDefault();
            if (device == null)
            {
                return;
            }
            // E.g. device "DEN" gives \\DEN\Media\, then \\DEN\Media\Video and \\DEN\Media\Music.
            string root = @"\\" + device + @"\" + MediaShare + @"\";
            GlobalProperties.Instance.EntertainmentVideoLibraryLocation = root + Video;
            GlobalProperties.Instance.EntertainmentMusicLibraryLocation = root + Music;
            // The libraries are not reread here; the next PopulateLibraryTree reads the new
            // location.
            _pane.CloseDialog();
        }

        /// <summary>
        /// The device of a location \\device\share\...; null when the location names none.
        /// </summary>
        private static string DeviceOf(string location)
        {
            // E.g. \\DEN\Media\Music splits into "", "", "DEN", "Media", "Music", so index 2 is
            // the device; a relative "Music" gives one element and null.
            string[] split = (location ?? string.Empty).Split('\\');
            return split.Length > 2 ? split[2] : null;
        }

        /// <summary>
        /// The folder a library location stands for here: the Media share of this machine is the MediaFolder
        /// setting's folder; other locations are taken as they are, relative ones from the program's folder.
        /// </summary>
        private static string LibraryRoot(string kind)
        {
            string location = kind == Music ? GlobalProperties.Instance.EntertainmentMusicLibraryLocation : GlobalProperties.Instance.EntertainmentVideoLibraryLocation;
            string[] split = (location ?? string.Empty).Split('\\');
            // E.g. on machine DEN with MediaFolder D:\Media, \\DEN\Media\Music splits so Skip(4)
            // leaves "Music", giving D:\Media\Music. Both names are compared ignoring case.
            if (split.Length > 3 && location.StartsWith(@"\\") && string.Equals(split[2], Environment.MachineName, StringComparison.OrdinalIgnoreCase)
                && string.Equals(split[3], MediaShare, StringComparison.OrdinalIgnoreCase))
            {
                return Path.GetFullPath(Path.Combine(new[] { AppSettingsHelper.MediaFolder }.Concat(split.Skip(4)).ToArray()));
            }
            // Path.Combine keeps a rooted second path as it is, so another device's UNC path stays
            // unchanged. A relative one resolves from the program folder, and null gives that
            // folder itself.
            return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, location ?? string.Empty));
        }
        #endregion

        #region Libraries
        /// <summary>
        /// Reads the music and video libraries.
        /// </summary>
        public void PopulateLibraryTree()
        {
            // FullPath is the primary key of Files, so rows must be cleared before rereading;
            // adding the same path twice throws.
            _dsLibrary.Clear();
            Read(_dsLibrary, LibraryRoot(Music), Music, MusicTypes);
            Read(_dsLibrary, LibraryRoot(Video), Video, VideoTypes);
        }

        /// <summary>
        /// Lists the music library in its dialog.
        /// </summary>
        public void ModifyFileDialogPopulateLibrary()
        {
            PopulateLibraryTree();
            Fill(_dialogEditMusicLibrary, Music);
        }

        /// <summary>
        /// Lists the video library in its dialog.
        /// </summary>
        public void PopulateVideoGrid()
        {
            PopulateLibraryTree();
            Fill(_dialogEditVideoLibrary, Video);
        }

        /// <summary>
        /// Clears the new name of the video library.
        /// </summary>
        public void ResetDialogText()
        {
            _videoName.Text = string.Empty;
        }

        private void Fill(NavScrollingGridDialog dialog, string kind)
        {
            dialog.GridDeleteAllRows();
            // Selects rows by their Kind column; kind is one of the Music or Video constants.
            foreach (DataRow row in _dsLibrary.Files.Select("Kind = '" + kind + "'"))
            {
                // The code is the full path; the columns are the sub-folder and the name without
                // its extension.
                dialog.GridAddRow((string)row["FullPath"], new[] { (string)row["Folder"], Path.GetFileNameWithoutExtension((string)row["Name"]) });
            }
            dialog.GridScrollToTop();
            // The buttons start disabled until the dialog's GridRowSelected handler enables them.
            Enable(dialog, false, ButtonState.Disabled, "btnEdit", "btnDelete");
        }

        private void Delete(NavScrollingGridDialog dialog)
        {
            string file = dialog.GridSelectedRowCodes().FirstOrDefault();
            if (file == null)
            {
                return;
            }
            // The file is deleted only inside the answer callback, and only when confirmed.
            Message(string.Format(LT.Get("Delete {0}?"), Path.GetFileName(file)), "Confirm Delete", "Ok", "Cancel", (s, e) =>
            {
                // On failure, Try shows the error and the row stays in the grid.
                if (e.Confirmed && Try(() => File.Delete(file)))
                {
                    // _dsLibrary still holds the file's row until the next PopulateLibraryTree.
                    dialog.GridDeleteCurrentSelectedRow();
                    Enable(dialog, false, ButtonState.Disabled, "btnEdit", "btnDelete");
                    ResetDialogText();
                }
            });
        }

        private void DoRenameVideo(object sender, MultiChangedEventArgs e)
        {
            string file = _dialogEditVideoLibrary.GridSelectedRowCodes().FirstOrDefault();
            // The name is trimmed, so "  Holiday " becomes "Holiday".
            string name = _videoName.Text.Trim();
            if (file == null)
            {
                return;
            }
            // The name must be non-empty and contain no invalid file-name characters, path
            // separators included. The extension is kept: Trip.avi renamed "Holiday" becomes
            // Holiday.avi in the same folder.
            bool valid = name.Length > 0 && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
            string target = valid ? Path.Combine(Path.GetDirectoryName(file), name + Path.GetExtension(file)) : null;
            // An existing target is refused, so entering the file's own current name also gives
            // "Invalid name entered".
            if (!valid || File.Exists(target))
            {
                Message(LT.Get("Invalid name entered"), "Rename", null, "Return", null);
            }
            else if (Try(() => File.Move(file, target)))
            {
                // Rereads both libraries so the grid shows the new name.
                PopulateVideoGrid();
                ResetDialogText();
            }
        }
        #endregion

        #region Album image
        private void DoChooseAlbumImage(object sender, MultiChangedEventArgs e)
        {
            string track = _dialogEditMusicLibrary.GridSelectedRowCodes().FirstOrDefault();
            if (track == null)
            {
                return;
            }
            // Music is kept as Artist\Album\track, so the track's folder is its album folder.
            _imageFolder = Path.GetDirectoryName(track);
            _dialogChooseImage.GridDeleteAllRows();
            // Every removable drive is searched through all its sub-folders for image files.
            foreach (string drive in RemovableDriveHelper.Instance.RemovableDrivesAsArray)
            {
                foreach (string image in Files(drive, ImageTypes))
                {
                    // E.g. drive "E:\" and image "E:\Pics\a.jpg" show "Pics\a.jpg" with "E:\"
                    // beside it.
                    _dialogChooseImage.GridAddRow(image, new[] { image.Substring(drive.Length), drive });
                }
            }
            // With no images found, only the message is shown; the dialog and the flag are left as
            // they were.
            if (_dialogChooseImage.GridRows().Length == 0)
            {
                Message(LT.Get("No images found on a portable drive"), "Choose Image", null, "Return", null);
                return;
            }
            Enable(_dialogChooseImage, false, ButtonState.Disabled, "btnSelect");
            // Set so that EndChooseImage shows the music library again.
            _editMusicShowChooseImage = true;
            OnShowBusyPane(_dialogChooseImage.Key, _dialogEditMusicLibrary.Key);
        }

        /// <summary>
        /// Makes the chosen image the album's image, in place of the one it had.
        /// </summary>
        private void DoSelectImage(object sender, MultiChangedEventArgs e)
        {
            string image = _dialogChooseImage.GridSelectedRowCodes().FirstOrDefault();
            if (image != null && Try(() =>
            {
                // Every image-type Folder.* is removed, so an old Folder.png is not left beside a
                // new Folder.jpg.
                foreach (string old in Directory.GetFiles(_imageFolder, "Folder.*").Where(f => ImageTypes.Contains(Path.GetExtension(f).ToLowerInvariant())))
                {
                    File.Delete(old);
                }
                // The extension is lowercased, so a.JPG becomes Folder.jpg. The old files were
                // deleted just before, so the copy does not need to overwrite.
                File.Copy(image, Path.Combine(_imageFolder, "Folder" + Path.GetExtension(image).ToLowerInvariant()));
            }))
            {
                // On failure, Try has shown the error and the choose-image dialog stays open.
                EndChooseImage();
            }
        }

        private void EndChooseImage()
        {
            // When not launched from the music library, the key to show is empty and the
            // choose-image dialog is only hidden.
            OnShowBusyPane(_editMusicShowChooseImage ? _dialogEditMusicLibrary.Key : string.Empty, _dialogChooseImage.Key);
            _editMusicShowChooseImage = false;
        }
        #endregion

        #region Portable drive
        /// <summary>
        /// Lists the music and video of the portable drives (their Music and Video folders), each marked
        /// whether the library holds it (read by PopulateLibraryTree).
        /// </summary>
        /// <param name="showDialog">Show the copy dialog, or a message when no media is found.</param>
        public void LoadFromPortable(bool showDialog)
        {
            _dsPortable.Clear();
            foreach (string drive in RemovableDriveHelper.Instance.RemovableDrivesAsArray)
            {
                // Only the Music and Video folders at each drive's root are read, with their
                // sub-folders.
                Read(_dsPortable, Path.Combine(drive, Music), Music, MusicTypes);
                Read(_dsPortable, Path.Combine(drive, Video), Video, VideoTypes);
            }
            _dialogCopyFromPortable.GridDeleteAllRows();
            foreach (DataRow row in _dsPortable.Files.Rows)
            {
                // InLibrary reads _dsLibrary as it stands; this method does not reread the
                // library.
                string status = InLibrary(row) ? "In Library" : "New";
                _dialogCopyFromPortable.GridAddRow((string)row["FullPath"], new[] { LT.Get((string)row["Kind"]), Path.Combine((string)row["Folder"], (string)row["Name"]), LT.Get(status) }, true);
            }
            // Copy is enabled only when at least one file is not yet in the library.
            Enable(_dialogCopyFromPortable, _dsPortable.Files.Rows.Cast<DataRow>().Any(r => !InLibrary(r)), ButtonState.Disabled, "btnCopy");
            // With showDialog false, as after a copy, only the grid and the button are refreshed.
            if (showDialog && _dsPortable.Files.Rows.Count == 0)
            {
                Message(LT.Get("No music or video found on a portable drive"), "Copy From Portable Drive", null, "Return", null);
            }
            else if (showDialog)
            {
                OnShowBusyPane(_dialogCopyFromPortable.Key, string.Empty);
            }
        }

        /// <summary>
        /// Copies the files the library lacks into it, with the busy dialog shown.
        /// </summary>
        private void DoCopy(object sender, MultiChangedEventArgs e)
        {
            // Files already in the library are left out before copying starts.
            DataRow[] rows = _dsPortable.Files.Rows.Cast<DataRow>().Where(r => !InLibrary(r)).ToArray();
            _dialogBusy.PercentageLabelVisible = true;
            _dialogBusy.PercentageText = "0%";
            // The busy dialog takes the place of the dialog named by _currentDialog.
            OnShowBusyPane(_dialogBusy.Key, _currentDialog);
            // tell is false so the failure message comes only after the busy dialog is hidden
            // again.
            bool copied = Try(() =>
            {
                for (int i = 0; i < rows.Length; i++)
                {
                    string target = Target(rows[i]);
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    // Copying stops at the first failing file; files copied before it stay in the
                    // library.
                    File.Copy((string)rows[i]["FullPath"], target, true);
                    // Integer percent: with 3 files this shows 33%, 66%, then 100%. With no files
                    // the loop never runs, so there is no division by zero.
                    _dialogBusy.PercentageText = (100 * (i + 1) / rows.Length) + "%";
                    // The copy runs on the UI thread, so this lets the busy dialog repaint between
                    // files.
                    Application.DoEvents();
                }
            }, false);
            OnShowBusyPane(_currentDialog, _dialogBusy.Key);
            // Rereading the library before LoadFromPortable lets the relisted files show as "In
            // Library".
            PopulateLibraryTree();
            LoadFromPortable(false);
            if (!copied)
            {
                Message(LT.Get("The copy failed"), "Copy From Portable Drive", null, "Return", null);
            }
        }

        private static string Target(DataRow row)
        {
            // E.g. E:\Music\Artist\Album\t.mp3 maps to <music root>\Artist\Album\t.mp3, keeping
            // its sub-folder and name.
            return Path.Combine(LibraryRoot((string)row["Kind"]), (string)row["Folder"], (string)row["Name"]);
        }

        private bool InLibrary(DataRow row)
        {
            // Looks the path up by the FullPath primary key, so the result depends on LibraryRoot
            // giving the same form of path that Read stored.
            return _dsLibrary.Files.Rows.Find(Target(row)) != null;
        }
        #endregion

        #region Helpers
        private void DoReturn(object sender, MultiChangedEventArgs e)
        {
            _pane.CloseDialog();
        }

        private static IEnumerable<string> Files(string root, string[] types)
        {
            // A missing root gives no files; matches are sorted by full path.
            return Directory.Exists(root)
                ? ReadableFiles(root).Where(f => types.Contains(Path.GetExtension(f).ToLowerInvariant())).OrderBy(f => f)
                : Enumerable.Empty<string>();
        }

        /// <summary>
        /// The files of a folder and its sub-folders, leaving out the folders that may not be read (such as a
        /// drive's System Volume Information).
        /// </summary>
        private static IEnumerable<string> ReadableFiles(string folder)
        {
            try
            {
                // ToArray forces the lazy SelectMany to run inside this try, so an access error in
                // a sub-folder is caught here rather than later by a caller.
                return Directory.GetFiles(folder).Concat(Directory.GetDirectories(folder).SelectMany(ReadableFiles)).ToArray();
            }
            catch (UnauthorizedAccessException)
            {
                // The whole folder is then dropped, including files read before the failing call.
                return Enumerable.Empty<string>();
            }
        }

        /// <summary>
        /// Adds the files of a kind under a root folder, each with its sub-folder under the root.
        /// </summary>
        private static void Read(MusicLibrary library, string root, string kind, string[] types)
        {
            foreach (string file in Files(root, types))
            {
                // E.g. root "E:\Music\" and file "E:\Music\Artist\Album\t.mp3": the trimmed root
                // is 8 long, leaving "\Artist\Album", which trims to "Artist\Album". A file
                // directly in the root gives "".
                string folder = Path.GetDirectoryName(file).Substring(root.TrimEnd(Path.DirectorySeparatorChar).Length).Trim(Path.DirectorySeparatorChar);
                // Values are given in column order: FullPath, Kind, Folder, Name.
                library.Files.Rows.Add(file, kind, folder, Path.GetFileName(file));
            }
        }

        private static void Enable(NavDialog dialog, bool enabled, ButtonState otherwise, params string[] buttons)
        {
            foreach (string button in buttons)
            {
                // Buttons are found by name on the "MainPanel" panel; each caller chooses the
                // state used when enabled is false.
                dialog.DialogMenu.GetButton("MainPanel", button).State = enabled ? ButtonState.Enabled : otherwise;
            }
        }

        /// <summary>
        /// Runs a file operation; a failure is told in a message unless asked not to.
        /// </summary>
        private bool Try(Action operation, bool tell = true)
        {
            try
            {
                operation();
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                if (tell)
                {
                    Message(ex.Message, "Error", null, "Return", null);
                }
                return false;
            }
        }

        private void Message(string text, string title, string topButton, string bottomButton, NavMessageResponseDelegate response)
        {
            if (ShowMessage != null)
            {
                // The title and button texts are translated here, the text by callers. A null top
                // button stays null, for a one-button message.
                ShowMessage(this, new ShowMessageEventArgs(text, LT.Get(title), topButton == null ? null : LT.Get(topButton), LT.Get(bottomButton), response));
            }
        }

        private void OnShowBusyPane(string showKey, string hideKey)
        {
            if (ShowBusyPane != null)
            {
                // No reason is ever given; it is always empty.
                ShowBusyPane(this, new ShowBusyPaneEventArgs(showKey, hideKey, string.Empty));
            }
        }
        #endregion
    }
}
