using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Torrimex.Navsuite.Applications.Common;
using Torrimex.Navsuite.Applications.Dialog.SetUp;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.DeviceManagement;
using Torrimex.Navsuite.NMEAConfiguration;
using Torrimex.Navsuite.SetupProperties;
using Torrimex.Navsuite.Stubs;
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
        private readonly TestPane _pane = new TestPane();
        private readonly MenuController _menus = new MenuController();
        private readonly List<string> _percentages = new List<string>();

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

        private NavScrollingGridDialog SetUp(NavScrollingGridDialog dialog, ApplicationDialogMenu menu, System.Collections.ArrayList delegates)
        {
            dialog.DialogMenu = _menus.GetMenu(menu, delegates, dialog.Key);
            return dialog;
        }

        private MultiButton Button(string name)
        {
            return _pane.TopDialog.DialogMenu.GetButton("MainPanel", name);
        }

        private static void Pump(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 5000)
            {
                Application.DoEvents();
            }
            Assert.True(done());
        }

        private static int RowOf(NavScrollingGridDialog grid, string code)
        {
            return Array.FindIndex(grid.GridRows(), r => r.Code == code);
        }

        [Fact]
        public void TimeZoneIsKeptAndARestartAskedOnlyWhenTheMessageIsConfirmed()
        {
            TimeZoneSetup setup = new TimeZoneSetup();
            setup.ShowMessage += (s, e) => _pane.ShowMessage(e.Message, e.Title, e.TopButtonText, e.BottomButtonText, e.Method);
            setup.DialogClosed += Closed;
            NavScrollingGridDialog grid = SetUp(setup.DialogChooseTimeZone, ApplicationDialogMenu.TimeZoneSetupMenu, setup.GetTimeZoneDelegates());
            setup.InitialiseTimeZoneDialog();
            setup.PopulateZoneList();
            _pane.RegisterDialog(grid);
            Assert.Equal(TimeZoneInfo.GetSystemTimeZones().Count, grid.GridRows().Length);
            Assert.Equal("GMT +9", grid.GridGetCellText("Asia/Tokyo", 1));

            string zone = TimeZoneInfo.Local.Id == "Asia/Tokyo" ? "Europe/Paris" : "Asia/Tokyo";
            string machineZone = TimeZoneInfo.Local.Id;
            int restarts = AppRestarter.Instance.RequestCount;
            setup.ResetGrid();
            _pane.OpenDialog(grid.Key);
            grid.GridToggleRow(RowOf(grid, zone));
            Button("btnSetZone").Press();
            Button("btnBottom").Press();
            Assert.Same(grid, _pane.TopDialog);
            Assert.Equal(restarts, AppRestarter.Instance.RequestCount);

            Button("btnSetZone").Press();
            Assert.Contains("restart", ((NavMessageDialog)_pane.TopDialog).Message);
            Button("btnTop").Press();
            Assert.False(_pane.HasOpenDialogs);
            Assert.Equal(zone, GlobalProperties.Instance.SystemTimeZone);
            Assert.Equal(zone, TimeZoneInformation.CurrentTimeZone.Name);
            Assert.Equal(restarts + 1, AppRestarter.Instance.RequestCount);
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
            Assert.Equal(1, new NMEACfg().Cfg.SentenceSettings["GGA"]);

            grid.GridToggleRow(RowOf(grid, "GGA"));
            Assert.Equal("Yes", Button("btnOnOff").AdditionalButtonText);
            Button("btnOnOff").Press();
            Assert.Equal("No", grid.GridGetCellText("GGA", 1));
            Button("btnSave").Press();

            CfgSetting saved = new NMEACfg().Cfg;
            Assert.Equal(0, saved.SentenceSettings["GGA"]);
            Assert.Equal(1, saved.SentenceSettings["APB_M"]);
            Assert.Equal(ButtonState.Disabled, Button("btnSave").State);
        }

        [Fact]
        public void KeypadsListedClaimedAndLevelChangedThenCancelled()
        {
            KeypadControllerSetup setup = new KeypadControllerSetup();
            NavScrollingGridDialog grid = SetUp(setup.DialogKeypadController, ApplicationDialogMenu.KeypadControllerMenu, setup.GetKeypadControllerDelegates());
            setup.InitialiseKeypadControllerDialog();
            setup.StartPopulateGridTimer();
            _pane.RegisterDialog(grid);
            _pane.OpenDialog(grid.Key);
            Func<string, string> canControl = id => grid.GridRows().Length == 3 ? grid.GridGetCellText(id, 2) : null;
            Pump(() => canControl("2001001") == "Yes" && canControl("2001002") == "No" && canControl("2001003") == "No");

            grid.GridToggleRow(RowOf(grid, "2001002"));
            Button("btnAdd").Press();
            Pump(() => canControl("2001002") == "Yes");

            grid.GridToggleRow(RowOf(grid, "2001003"));
            Button("btnAdd").Press();
            Button("btnTop").Press();
            Pump(() => canControl("2001003") == "Yes");

            grid.GridToggleRow(RowOf(grid, "2001001"));
            MultiButton sound = Button("btnKeypadSoundLevel");
            sbyte level = SimnetKeypadManager.Instance.KeypadSoundLevel;
            sound.Press();
            Form slider = Application.OpenForms["SliderPopup"];
            ((TrackBar)slider.Controls["trkValue"]).Value = 8;
            Assert.Equal(8, SimnetKeypadManager.Instance.KeypadSoundLevel);
            Assert.Equal("8", sound.AdditionalButtonText);
            ((Button)slider.Controls["btnCancel"]).PerformClick();
            Assert.Equal(level, SimnetKeypadManager.Instance.KeypadSoundLevel);
            Assert.Equal(level.ToString(), sound.AdditionalButtonText);
        }

        [Fact]
        public void NetworkModuleUpgradedFromARemovableDriveOrTheCodesMessageWithoutAFile()
        {
            string drive = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestDrives", "E");
            string file = Path.Combine(drive, AppSettingsHelper.RadarUpgradeFile);
            Directory.CreateDirectory(drive);
            File.WriteAllText(file, "2.2.0\n" + new string('x', 10000));
            NavBusyDialog busy = new NavBusyDialog();
            _pane.RegisterDialog(busy);
            RemoteHardwareUpgrade upgrade = new RemoteHardwareUpgrade();
            upgrade.ShowMessage += (s, e) => _pane.ShowMessage(e.Message, e.Title, e.TopButtonText, e.BottomButtonText, e.Method);
            upgrade.DialogClosed += Closed;
            upgrade.ShowBusyPane += (s, e) =>
            {
                if (!string.IsNullOrEmpty(e.HideDialogKey))
                {
                    _pane.CloseDialog();
                }
                if (!string.IsNullOrEmpty(e.ShowDialogKey))
                {
                    _pane.OpenDialog(e.ShowDialogKey);
                }
            };
            upgrade.ShowCopyPercentage += (show, percentage) => _percentages.Add(busy.PercentageText = percentage);
            try
            {
                using (new NetworkModuleStandIn(NetworkModuleStandIn.DefaultModulesFile))
                {
                    NavScrollingGridDialog grid = SetUp(upgrade.RemoteUpgradeDialog, ApplicationDialogMenu.UpgradeRemoteHardware, upgrade.GetRemoteUpgradeDelegates());
                    upgrade.InitialiseRemoteUpgradeDialog();
                    _pane.RegisterDialog(grid);
                    upgrade.DoRefreshList();
                    _pane.OpenDialog(grid.Key);
                    Pump(() => grid.GridRows().Length == 3);
                    Assert.Equal(new[] { "127.0.0.2", "Radar", "2.1.7", "RD10482", "1.4" }, grid.GridRows().Single(r => r.Code == "127.0.0.2").Cells.Select(c => c.Text));

                    grid.GridToggleRow(RowOf(grid, "127.0.0.4"));
                    Assert.Equal(ButtonState.Disabled, Button("btnUpgrade").State);
                    grid.GridToggleRow(RowOf(grid, "127.0.0.2"));
                    Assert.Equal(ButtonState.Enabled, Button("btnUpgrade").State);

                    File.Move(file, file + ".away");
                    Button("btnUpgrade").Press();
                    Assert.Equal("No suitable upgrade file found", ((NavMessageDialog)_pane.TopDialog).Message);
                    Button("btnBottom").Press();

                    File.Move(file + ".away", file);
                    Button("btnUpgrade").Press();
                    Assert.Same(busy, _pane.TopDialog);
                    Pump(() => _pane.TopDialog == grid && grid.GridRows().Length == 3);
                    Assert.Equal("100%", _percentages.Last(p => p.EndsWith("%")));
                    Assert.Equal("2.2.0", grid.GridGetCellText("127.0.0.2", 2));
                }
            }
            finally
            {
                Directory.Delete(drive, true);
            }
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
            DatabaseInfo info = new DatabaseInfo();
            Assert.Equal(error == DatabaseInfoErrorEnum.No_Error, info.SetDatabaseInfo(folder));
            Assert.Equal(error, info.Error);
            if (error == DatabaseInfoErrorEnum.No_Error)
            {
                Assert.Equal(12, info.IssueNumber);
                Assert.Equal("CMAP", info.DBName);
                Assert.Equal("CMAP_Issue_12" + Path.DirectorySeparatorChar, info.GetDirectoryNameWithoutVolume());
            }
        }
    }
}
