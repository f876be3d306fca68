/*
 * Exercises EditLibraryController's media dialogs inside a bare pane: setting where the music
 * library lives, and copying new media from a removable-drive folder. The constructor routes the
 * controller's ShowMessage and ShowBusyPane events to the pane. For each dialog it then builds the
 * menu from the controller's delegates, runs the initialiser and registers the dialog, in that
 * order. Test files hold their own path as text and are written under the media folder, the base
 * directory's Media folder and TestDrives\E; Dispose removes all three.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Torrimex.Navsuite.Applications.Common;
using Torrimex.Navsuite.Applications.Dialog.SetUp;
using Torrimex.Navsuite.Applications.Entertainment;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.SetupProperties;
using Torrimex.Navsuite.UI;
using Xunit;
using ButtonState = Torrimex.Navsuite.Common.UI.ButtonState;

namespace Torrimex.Navsuite.Applications.Dialog.Tests
{
    /// <summary>
    /// The media library dialogs, set up in a pane as
    /// AppSelectorController.SetUpDialogs does and launched as AppSelectorPaneForm launches them.
    /// </summary>
    public class MediaTests : IDisposable
    {
        private static readonly string Base = AppDomain.CurrentDomain.BaseDirectory;
        private static readonly string Drive = Path.Combine(Base, "TestDrives", "E");
        private readonly TestPane _pane = new TestPane();
        private readonly MenuController _menus = new MenuController();
        private readonly EditLibraryController _media;

        public MediaTests()
        {
            TestSupport.ResetData();
            _media = new EditLibraryController(_pane);
            // Each message is opened as a NavMessageDialog on the pane, which is how the tests
            // read it from TopDialog.
            _media.ShowMessage += (s, e) => _pane.ShowMessage(e.Message, e.Title, e.TopButtonText, e.BottomButtonText, e.Method);
            _media.ShowBusyPane += (s, e) =>
            {
                // A busy request may close the top dialog, open another one, or both; an empty key
                // skips that step.
                if (!string.IsNullOrEmpty(e.HideDialogKey)) _pane.CloseDialog();
                if (!string.IsNullOrEmpty(e.ShowDialogKey)) _pane.OpenDialog(e.ShowDialogKey);
            };
            SetUp(ApplicationDialogMenu.SetMediaLocationMenu, _media.GetMediaLocationMenuDelegates(), _media.dialogSetMediaLocation, _media.InitialiseSetMediaLocationDialog);
            SetUp(ApplicationDialogMenu.CopyMediaMenu, _media.GetCopyToPortableMenuDelegates(), _media.dialogCopyFromPortable, _media.InitialisePortableDriveDialog);
            // The busy dialog is registered without going through SetUp, so ShowBusyPane can open
            // it by its key.
            _pane.RegisterDialog(_media.dialogBusy);
            SetUp(ApplicationDialogMenu.EditMediaVideoMenu, _media.GetDialogEditVideoFileMenuDelegates(), _media.dialogEditVideoLibrary, _media.InitialiseVideoDialog);
            SetUp(ApplicationDialogMenu.EditMediaMusicMenu, _media.GetDialogModifyMusicFileMenuDelegates(), _media.dialogEditMusicLibrary, _media.InitialiseEditMusicFileDialog);
            SetUp(ApplicationDialogMenu.ChooseImageMenu, _media.GetChooseImageMenuDelegates(), _media.dialogChooseImage, _media.InitialiseChooseImageDialog);
        }

        public void Dispose()
        {
            _pane.Cleanup();
            foreach (string folder in new[] { AppSettingsHelper.MediaFolder, Path.Combine(Base, "Media"), Drive })
            {
                if (Directory.Exists(folder)) Directory.Delete(folder, true);
            }
            TestSupport.ResetData();
        }

        private class TestPane : PaneBaseControl
        {
        }

        /// <summary>
        /// Gives the dialog its menu, keyed by the dialog's Key, then runs its initialiser, then
        /// registers it with the pane.
        /// </summary>
        private void SetUp(ApplicationDialogMenu menu, ArrayList delegates, NavDialog dialog, Action initialise)
        {
            dialog.DialogMenu = _menus.GetMenu(menu, delegates, dialog.Key);
            initialise();
            _pane.RegisterDialog(dialog);
        }

        private static string Write(params string[] path)
        {
            // Creates any missing folders and writes the path itself as the file's text, so each
            // file gets distinct, non-empty content; the full path is returned.
            string file = Path.Combine(path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, file);
            return file;
        }

        private NavScrollingGridDialog Top => (NavScrollingGridDialog)_pane.TopDialog;

        private MultiButton Button(string name) => _pane.TopDialog.DialogMenu.GetButton("MainPanel", name);

        /// <summary>
        /// Toggles the row whose Code matches; when nothing matches, FindIndex gives -1, which is
        /// passed on unchanged.
        /// </summary>
        private void Pick(string code) => Top.GridToggleRow(Array.FindIndex(Top.GridRows(), r => r.Code == code));

        private string[][] Rows() => Top.GridRows().Select(r => r.Cells.Select(c => c.Text).ToArray()).ToArray();

        private void LaunchMusicLibrary()
        {
            // Launches the dialog in this order: no image chooser, the music dialog marked as
            // current, the library filled, and then the dialog opened.
            _media.EditMusicShowChooseImage = false;
            _media.CurrentDialog = _media.dialogEditMusicLibrary.Key;
            _media.ModifyFileDialogPopulateLibrary();
            _pane.OpenDialog(_media.dialogEditMusicLibrary.Key);
        }

        [Fact]
        public void MediaLocationSetToThisMachineListsTheLibraryFromItsMediaFolder()
        {
            Write(AppSettingsHelper.MediaFolder, "Music", "Band", "Live", "Encore.wma");
            LaunchMusicLibrary();
            // Before any location is set, the file already in the media folder is not listed.
            Assert.Empty(Rows());
            _pane.CloseDialog();

            _media.GetNetworkDevices();
            // The button is set to Inactive first, so the assert below shows that picking this
            // machine's row enables it.
            _media.dialogSetMediaLocation.DialogMenu.GetButton("MainPanel", "btnSetLocation").State = ButtonState.Inactive;
            _pane.OpenDialog(_media.dialogSetMediaLocation.Key);
            Pick(Environment.MachineName);
            Assert.Equal(ButtonState.Enabled, Button("btnSetLocation").State);
            Button("btnSetLocation").Press();

            Assert.False(_pane.HasOpenDialogs);
            // The location is stored as a share path on this machine that ends in Media\Music.
            Assert.Equal(@"\\" + Environment.MachineName + @"\Media\Music", GlobalProperties.Instance.EntertainmentMusicLibraryLocation);
            LaunchMusicLibrary();
            // Each row gives the album folder relative to Music and the title without its
            // extension.
            Assert.Equal(new[] { new[] { Path.Combine("Band", "Live"), "Encore" } }, Rows());
        }

        [Fact]
        public void NewMediaCopiedFromARemovableDriveWithTheBusyDialog()
        {
            _media.LoadFromPortable(true);
            // With nothing in the drive folder, the controller reports that no media was found.
            Assert.Equal("No music or video found on a portable drive", ((NavMessageDialog)_pane.TopDialog).Message);
            _pane.CloseDialog();

            Write(Drive, "Music", "Artist", "Album", "One.mp3");
            Write(Drive, "Video", "Film.mp4");
            // Film.mp4 is also placed in the base directory's Media\Video, so it shows as In
            // Library while One.mp3 shows as New.
            Write(Base, "Media", "Video", "Film.mp4");
            _media.CurrentDialog = _media.dialogCopyFromPortable.Key;
            _media.PopulateLibraryTree();
            _media.LoadFromPortable(true);
            Assert.Equal(new[] { "New", "In Library" }, Rows().Select(r => r[2]));

            // The copy runs through the busy dialog, which reaches 100%. Afterwards the copy grid
            // is back on top with every row In Library and Copy disabled.
            Button("btnCopy").Press();
            Assert.True(File.Exists(Path.Combine(Base, "Media", "Music", "Artist", "Album", "One.mp3")));
            Assert.Equal("100%", _media.dialogBusy.PercentageText);
            Assert.Same(_media.dialogCopyFromPortable, _pane.TopDialog);
            Assert.Equal(new[] { "In Library", "In Library" }, Rows().Select(r => r[2]));
            Assert.Equal(ButtonState.Disabled, Button("btnCopy").State);
        }
    }
}
