/*
 * Tests the time zone, NMEA and database folder setup parts in a bare pane. Each dialog gets its
 * menu from a MenuController and is registered with the pane before it opens, and the pane closes
 * the top dialog when a setup raises DialogClosed. Button looks up the menu of whichever dialog is
 * on top, so it follows message dialogs as they open. The constructor and Dispose reset the stored
 * data, and Dispose also clears the pane.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Torrimex.Navsuite.Applications.Common;
using Torrimex.Navsuite.Applications.Dialog.SetUp;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.NMEAConfiguration;
using Torrimex.Navsuite.SetupProperties;
using Torrimex.Navsuite.UI;
using Xunit;
using ButtonState = Torrimex.Navsuite.Common.UI.ButtonState;

namespace Torrimex.Navsuite.Applications.Dialog.Tests
{
    /// <summary>
    /// The System Setup sub-dialogs, each set up in a pane as AppSelectorController.SetUpDialogs does,
    /// with the pane answering their events as AppSelectorPaneForm does.
    /// </summary>
    public class SetupDialogsTests : IDisposable
    {
        /// <summary>
        /// A new pane and menu controller for each test, since xUnit creates a new instance per
        /// test.
        /// </summary>
        private readonly TestPane _pane = new TestPane();
        private readonly MenuController _menus = new MenuController();

        public SetupDialogsTests()
        {
            TestSupport.ResetData();
            SingletonApplicationContext.Initialise();
        }

        public void Dispose()
        {
            _pane.Cleanup();
            TestSupport.ResetData();
        }

        private class TestPane : PaneBaseControl
        {
        }

        private void Closed(object sender, DialogClosedEventArgs e)
        {
            _pane.CloseDialog();
        }

        /// <summary>
        /// Gives the dialog the menu built for its key with the setup's delegates, and returns the
        /// dialog so it can be registered.
        /// </summary>
        private NavScrollingGridDialog SetUp(NavScrollingGridDialog dialog, ApplicationDialogMenu menu, System.Collections.ArrayList delegates)
        {
            dialog.DialogMenu = _menus.GetMenu(menu, delegates, dialog.Key);
            return dialog;
        }

        private MultiButton Button(string name)
        {
            return _pane.TopDialog.DialogMenu.GetButton("MainPanel", name);
        }

        /// <summary>
        /// Index of the row with the given code, or -1 if there is none.
        /// </summary>
        private static int RowOf(NavScrollingGridDialog grid, string code)
        {
            return Array.FindIndex(grid.GridRows(), r => r.Code == code);
        }

        [Fact]
        public void TimeZoneIsKeptAndARestartAskedOnlyWhenTheMessageIsConfirmed()
        {
            TimeZoneSetup setup = new TimeZoneSetup();
            // The pane shows the setup's messages, so their buttons are reached through Button
            // like those of any other dialog.
            setup.ShowMessage += (s, e) => _pane.ShowMessage(e.Message, e.Title, e.TopButtonText, e.BottomButtonText, e.Method);
            setup.DialogClosed += Closed;
            NavScrollingGridDialog grid = SetUp(setup.DialogChooseTimeZone, ApplicationDialogMenu.TimeZoneSetupMenu, setup.GetTimeZoneDelegates());
            setup.InitialiseTimeZoneDialog();
            setup.PopulateZoneList();
            _pane.RegisterDialog(grid);
            // There is one row per system time zone, and the offset column for Tokyo reads GMT +9.
            Assert.Equal(TimeZoneInfo.GetSystemTimeZones().Count, grid.GridRows().Length);
            Assert.Equal("GMT +9", grid.GridGetCellText("Asia/Tokyo", 1));

            // Chosen to differ from the machine's zone, so that setting it is a real change.
            string zone = TimeZoneInfo.Local.Id == "Asia/Tokyo" ? "Europe/Paris" : "Asia/Tokyo";
            string machineZone = TimeZoneInfo.Local.Id;
            int restarts = 0;
            AppRestarter.Instance.RestartRequested += (sender, e) => restarts++;
            setup.ResetGrid();
            _pane.OpenDialog(grid.Key);
            grid.GridToggleRow(RowOf(grid, zone));
            Button("btnSetZone").Press();
            // Declining the message keeps the grid on top and requests no restart.
            Button("btnBottom").Press();
            Assert.Same(grid, _pane.TopDialog);
            Assert.Equal(0, restarts);

            Button("btnSetZone").Press();
            Assert.Contains("restart", ((NavMessageDialog)_pane.TopDialog).Message);
            // Confirming closes every dialog, stores the zone in the global settings and the time
            // zone information, and requests one restart. The machine's own zone is left as it
            // was.
            Button("btnTop").Press();
            Assert.False(_pane.HasOpenDialogs);
            Assert.Equal(zone, GlobalProperties.Instance.SystemTimeZone);
            Assert.Equal(zone, TimeZoneInformation.CurrentTimeZone.Name);
            Assert.Equal(1, restarts);
            Assert.Equal(machineZone, TimeZoneInfo.Local.Id);
        }

        [Fact]
        public void NmeaSentenceToggledIsSavedAndReadBack()
        {
            NMEASetup setup = new NMEASetup();
            NavScrollingGridDialog grid = SetUp(setup.DialogConfigureNMEASettings, ApplicationDialogMenu.NmeaConfigFileMenu, setup.GetNMEASetupFileDelegates());
            setup.InitialiseNMEASetupDialog();
            _pane.RegisterDialog(grid);
            setup.PopulateNMEASetupDialog();
            _pane.OpenDialog(grid.Key);
            // GGA starts on in the configuration read from storage.
            Assert.Equal(1, new NMEACfg().Cfg.SentenceSettings["GGA"]);

            grid.GridToggleRow(RowOf(grid, "GGA"));
            // With GGA picked, the on/off button shows Yes, its current state; one press turns it
            // off in the grid.
            Assert.Equal("Yes", Button("btnOnOff").AdditionalButtonText);
            Button("btnOnOff").Press();
            Assert.Equal("No", grid.GridGetCellText("GGA", 1));
            Button("btnSave").Press();

            // A new NMEACfg reads what was saved: GGA is now off, APB_M is untouched and on, and
            // Save is disabled again.
            CfgSetting saved = new NMEACfg().Cfg;
            Assert.Equal(0, saved.SentenceSettings["GGA"]);
            Assert.Equal(1, saved.SentenceSettings["APB_M"]);
            Assert.Equal(ButtonState.Disabled, Button("btnSave").State);
        }

        [Theory]
        [InlineData("~CMAP_Issue_12", DatabaseInfoErrorEnum.No_Error)]
        [InlineData("", DatabaseInfoErrorEnum.Database_Path_Is_Empty)]
        [InlineData("CMAP_Issue_12", DatabaseInfoErrorEnum.No_Volume)]
        [InlineData("~CMAP_12", DatabaseInfoErrorEnum.No_Issue_Number)]
        [InlineData("~CMAPIssue12", DatabaseInfoErrorEnum.No_Name_Separator)]
        [InlineData("~CMAP_Issue_X2", DatabaseInfoErrorEnum.Issue_Number_Format_Is_Wrong)]
        public void DatabaseFolderNameParsedOrItsError(string folder, DatabaseInfoErrorEnum error)
        {
            // "~": the folder is on the root of a drive (the DVD)
            folder = folder.Replace("~", Path.GetPathRoot(Path.GetTempPath()));
            // SetDatabaseInfo returns true only for No_Error. The cases cover an empty path, a
            // folder that is not on a drive's root, and names missing the issue number, missing
            // the underscore separator or with an issue that is not a number.
            DatabaseInfo info = new DatabaseInfo();
            Assert.Equal(error == DatabaseInfoErrorEnum.No_Error, info.SetDatabaseInfo(folder));
            Assert.Equal(error, info.Error);
            if (error == DatabaseInfoErrorEnum.No_Error)
            {
                // Only a parsed folder yields the name, the issue and the folder name without its
                // drive root, ending in a separator.
                Assert.Equal(12, info.IssueNumber);
                Assert.Equal("CMAP", info.DBName);
                Assert.Equal("CMAP_Issue_12" + Path.DirectorySeparatorChar, info.GetDirectoryNameWithoutVolume());
            }
        }
    }
}
