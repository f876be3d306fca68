/*
 * Drives System Setup through ShellHarness from the program's start, pressing tree leaves and
 * dialog buttons as a user would and checking what is shown, stored and written to disk. Entered
 * values are checked again after TestSupport.RestartDataCache and reopening System Setup. The
 * helpers open a leaf's grid dialog, read the top message dialog, pump the message loop until a
 * condition holds, and find grid rows by code or by first cell. File tests write under
 * TestDrives\E, which Dispose removes. The master test swaps NodeStatusRegister's last master
 * status through reflection and puts it back in finally.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using OpenMcdf;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.NMEAConfiguration;
using Torrimex.Navsuite.ServerStatusTracking;
using Torrimex.Navsuite.Stubs;
using Torrimex.Toolkit.LanguageTranslation;
using Xunit;
using ButtonState = Torrimex.Navsuite.Common.UI.ButtonState;

namespace Torrimex.Navsuite.Applications.Dialog.Tests
{
    /// <summary>
    /// System Setup's Installation and Vessel Statistics leaves, from the program's start.
    /// </summary>
    public class InstallationTests : IDisposable
    {
        /// <summary>
        /// Each test gets a new harness, and Dispose disposes it before removing the drive folder.
        /// </summary>
        private readonly ShellHarness _program = new ShellHarness();
        /// <summary>
        /// This folder is created only by the tests that write upgrade files into it, hence the
        /// existence check on cleanup.
        /// </summary>
        private readonly string _drive = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestDrives", "E");

        public void Dispose()
        {
            _program.Dispose();
            if (Directory.Exists(_drive))
            {
                Directory.Delete(_drive, true);
            }
        }

        /// <summary>
        /// Presses the named leaf and treats whatever dialog is now on top as a grid dialog; the
        /// cast throws if the leaf opened something else.
        /// </summary>
        private NavScrollingGridDialog Open(string leaf)
        {
            _program.Leaf<NavTreeButton>(leaf).Press();
            return (NavScrollingGridDialog)_program.Top;
        }

        /// <summary>
        /// Reads the text of the top dialog, which must be a NavMessageDialog or the cast throws.
        /// </summary>
        private string Message
        {
            get { return ((NavMessageDialog)_program.Top).Message; }
        }

        /// <summary>
        /// Calls Application.DoEvents until done is true or 5000 ms have passed, then asserts done
        /// once more, so a timeout fails the test instead of passing quietly.
        /// </summary>
        private static void Pump(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 5000)
            {
                Application.DoEvents();
            }
            Assert.True(done());
        }

        /// <summary>
        /// Gives the index of the row whose Code matches, or -1 from Array.FindIndex when no row
        /// does.
        /// </summary>
        private static int RowOf(NavScrollingGridDialog grid, string code)
        {
            return Array.FindIndex(grid.GridRows(), r => r.Code == code);
        }

        private static string[] Row(NavScrollingGridDialog grid, string code)
        {
            // Matches either the Code or the first cell's text, so rows can be found by key or by
            // a label such as "Machine Name:"; Single throws when there are no matches or more
            // than one.
            return grid.GridRows().Single(r => r.Code == code || r.Cells[0].Text == code).Cells.Select(c => c.Text).ToArray();
        }

        /// <summary>
        /// Settles the master as an election would; gives the last status.
        /// </summary>
        private static MasterStatusChangedEventArgs SetMaster(MasterStatusChangedEventArgs status)
        {
            // Writing the private field directly runs none of the register's code. The value the
            // public property gave just before is returned so the caller can put it back.
            FieldInfo field = typeof(NodeStatusRegister).GetField("_lastMasterStatus", BindingFlags.NonPublic | BindingFlags.Instance);
            MasterStatusChangedEventArgs last = NodeStatusRegister.Instance.LastMasterStatusChangedEventArgs;
            field.SetValue(NodeStatusRegister.Instance, status);
            return last;
        }

        [Fact]
        public void InstallationSettingsAreStoredAndReadBackAfterARestart()
        {
            _program.OpenSystemSetup();
            Assert.Equal("Magnetic", _program.Leaf<NavListBox>("InstallationHeadingPriority").Content);
            // The priority starts as Magnetic after the reset; it is set to True here and checked
            // again after the restart.
            ShellHarness.Pick(_program.Leaf<NavListBox>("InstallationHeadingPriority"), "True");
            ShellHarness.Pick(_program.Leaf<NavListBox>("InstallationNMEABaudRate"), "19200");
            ShellHarness.Type(_program.Leaf<NavNumericBox>("SimNetDeviceInstanceID"), "7");
            NavScrollingGridDialog media = Open("InstallationChangeMedia");
            // Toggling row 0 selects the first listed location, and btnSetLocation then leaves
            // System Setup on top, as asserted below.
            media.GridToggleRow(0);
            media.DialogMenu.GetButton("btnSetLocation").Press();
            // A fresh NMEACfg already reports 19200 before System Setup is left, so the baud-rate
            // pick is stored at once.
            Assert.Equal(19200, new NMEACfg().BaudRate);
            Assert.IsType<SystemSetupDialog>(_program.Top);
            _program.PressDialog("btnReturn");

            TestSupport.RestartDataCache();
            _program.OpenSystemSetup();
            Assert.Equal("True", _program.Leaf<NavListBox>("InstallationHeadingPriority").Content);
            Assert.Equal("19200", _program.Leaf<NavListBox>("InstallationNMEABaudRate").Content);
            Assert.Equal("7", _program.Leaf<NavNumericBox>("SimNetDeviceInstanceID").Content);
            // After the restart, the media leaf's title ends with this machine's name in
            // parentheses, which is the location set from row 0.
            Assert.EndsWith("(" + Environment.MachineName + ")", _program.Leaf<NavTreeButton>("InstallationChangeMedia").Title);
            // Sets the instance ID back to 0 at the end of the test.
            ShellHarness.Type(_program.Leaf<NavNumericBox>("SimNetDeviceInstanceID"), "0");
        }

        [Fact]
        public void KeypadsAndNetworkModulesListed_AModuleUpgradedFromTheRemovableDrive_AndAllInTheVersionDetail()
        {
            string service = Path.Combine(Path.GetTempPath(), "HardwareService");
            Directory.CreateDirectory(service);
            File.Copy(typeof(NetworkModuleStandIn).Assembly.Location, Path.Combine(service, "HardwareService.exe"), true);
            File.Copy(typeof(RootStorage).Assembly.Location, Path.Combine(service, "OpenMcdf.dll"), true);
            // The service's ImagePath is written in quotes under HKEY_LOCAL_MACHINE. The finally
            // block deletes only that value and leaves the key in place.
            RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Services\Torrimex Hardware Service");
            key.SetValue("ImagePath", "\"" + Path.Combine(service, "HardwareService.exe") + "\"");
            try
            {
                using (new NetworkModuleStandIn(NetworkModuleStandIn.DefaultModulesFile))
                {
                    _program.OpenSystemSetup();
                    Assert.Equal("Configure", _program.Leaf<NavTreeButton>("KeypadControllerStatus").ButtonText);
                    NavScrollingGridDialog keypads = Open("KeypadControllerStatus");
                    // Gives the third column for a keypad ID once the grid holds all three rows,
                    // and null until then, so Pump keeps waiting while the list fills.
                    Func<string, string> canControl = id => keypads.GridRows().Length == 3 ? Row(keypads, id)[2] : null;
                    // In the starting state, 2001001 can be controlled from here and 2001002 and
                    // 2001003 cannot.
                    Pump(() => canControl("2001001") == "Yes" && canControl("2001002") == "No" && canControl("2001003") == "No");
                    keypads.GridToggleRow(RowOf(keypads, "2001002"));
                    // Add for 2001002 takes effect with no prompt, unlike 2001003 below.
                    keypads.DialogMenu.GetButton("btnAdd").Press();
                    Pump(() => canControl("2001002") == "Yes");
                    // A keypad another display controls is taken only once that is confirmed.
                    keypads.GridToggleRow(RowOf(keypads, "2001003"));
                    keypads.DialogMenu.GetButton("btnAdd").Press();
                    // btnTop accepts the confirmation that this Add raised, and the change then
                    // arrives later, hence the Pump.
                    _program.PressDialog("btnTop");
                    Pump(() => canControl("2001003") == "Yes");
                    // The level slider's Cancel puts the level back.
                    keypads.GridToggleRow(RowOf(keypads, "2001001"));
                    MultiButton sound = keypads.DialogMenu.GetButton("btnKeypadSoundLevel");
                    string level = sound.AdditionalButtonText;
                    sound.Press();
                    // The slider is a separate form, found by name among the open forms.
                    Form slider = Application.OpenForms["SliderPopup"];
                    ((TrackBar)slider.Controls["trkValue"]).Value = 8;
                    // Moving the track bar changes the button text at once, before Cancel is
                    // clicked.
                    Assert.Equal("8", sound.AdditionalButtonText);
                    ((Button)slider.Controls["btnCancel"]).PerformClick();
                    Assert.Equal(level, sound.AdditionalButtonText);
                    _program.PressDialog("btnReturn");

                    NavScrollingGridDialog modules = Open("NetworkModuleFirmware");
                    // Waits until all three modules are listed before selecting one.
                    Pump(() => modules.GridRows().Length == 3);
                    MultiButton upgrade = modules.DialogMenu.GetButton("btnUpgrade");
                    modules.GridToggleRow(0);
                    // There is no upgrade file on the drive yet, so Upgrade stays disabled for the
                    // selected module.
                    Assert.Equal(ButtonState.Disabled, upgrade.State);
                    Directory.CreateDirectory(_drive);
                    string file = Path.Combine(_drive, "RadarUpgrade.bin");
                    // The file's first line is the version 2.2.0, which the Radar row shows once
                    // the upgrade is done.
                    File.WriteAllText(file, "2.2.0\n" + new string('x', 5000));
                    // Row 0 is toggled off and on again, so it is selected anew with the file
                    // present.
                    modules.GridToggleRow(0);
                    modules.GridToggleRow(0);
                    // The file is moved away after the row is picked, so this press finds no file
                    // and reports it.
                    File.Move(file, file + ".away");
                    upgrade.Press();
                    Assert.Equal("No suitable upgrade file found", Message);
                    _program.PressDialog("btnBottom");
                    File.Move(file + ".away", file);
                    upgrade.Press();
                    Pump(() => _program.Top == modules && modules.GridRows().Length == 3 && Row(modules, "127.0.0.2")[2] == "2.2.0");
                    _program.PressDialog("btnReturn");

                    NavScrollingGridDialog versions = Open("InstallationSoftwareVersion");
                    Assert.Equal("1.0.0", Row(versions, "DISPLAY PROCESSOR:")[1]);
                    Assert.Equal("2.3", Row(versions, "USB I/O COMPUTER:")[1]);
                    // btnMoreDetail switches the same dialog to the detail rows, and
                    // MoreInfoPanel's btnReturn switches it back, as the last assert shows.
                    _program.PressDialog("btnMoreDetail");
                    Assert.Equal("1234567", Row(versions, "UNIQUE ID:")[1]);
                    Assert.Equal("1.0.0.0", Row(versions, "HARDWARE SERVICE:")[1]);
                    Assert.Equal("3.3.0.0", Row(versions, "OpenMcdf")[1]);
                    Assert.Equal("1.4", Row(versions, "RADAR:")[1]);
                    versions.DialogMenu.GetButton("MoreInfoPanel", "btnReturn").Press();
                    Assert.Equal("2.3", Row(versions, "USB I/O COMPUTER:")[1]);
                }
            }
            finally
            {
                // These steps run even when an assert fails, so the registry value and the copied
                // files are removed either way.
                key.DeleteValue("ImagePath");
                key.Close();
                Directory.Delete(service, true);
            }
        }

        [Fact]
        public void UpgradeSoftwareFromTheOneRemovableDriveRunsUpToStartingTheInstaller()
        {
            _program.OpenSystemSetup();
            NavTreeButton leaf = _program.Leaf<NavTreeButton>("InstallationUpgrade");
            leaf.Press();
            // At this point the drive folder has not been created, so pressing the leaf reports
            // that no removable drive is connected.
            Assert.Equal("There is no removable drive connected", Message);
            _program.PressDialog("btnBottom");

            // An upgrade installer whose summary information's Subject (property 3, a string) names its version
            byte[] subject = Encoding.ASCII.GetBytes("Navsuite Upgrade 2.3.45\0");
            Directory.CreateDirectory(_drive);
            using (BinaryWriter writer = new BinaryWriter(new MemoryStream()))
            using (RootStorage root = RootStorage.Create(Path.Combine(_drive, "NSUpgrade.msi")))
            using (CfbStream stream = root.CreateStream("\u0005SummaryInformation"))
            {
                writer.Write(0xFFFE);
                writer.Write(new byte[20]);
                writer.Write(1);
                writer.Write(new byte[16]);
                foreach (int value in new[] { 48, 24 + subject.Length, 1, 3, 16, 0x1E, subject.Length })
                {
                    writer.Write(value);
                }
                // The trailing null is part of subject.Length, so the length written just before
                // counts it.
                writer.Write(subject);
                ((MemoryStream)writer.BaseStream).WriteTo(stream);
            }
            // The display's D: drive, where the installer is copied to (under Mono a folder "D:\" of the working folder), its folder made by the first upgrade
            string copy = Path.Combine("D:\\", "NSUpgrade", "NSUpgrade.msi");
            try
            {
                leaf.Press();
                // The version 2.3.45 in the question is the one written into the Subject above.
                Assert.Equal("Are you sure you want to install 8000i Upgrade Installer v2.3.45 on this machine?", Message);
                // msiexec, which this machine lacks, cannot be started
                Assert.ThrowsAny<SystemException>(() => _program.PressDialog("btnTop"));
                // The copy is made and the message changes to "Copying installer..." before the
                // start throws, so both are checked after the throw.
                Assert.True(File.Exists(copy));
                Assert.Equal("Copying installer...", Message);
            }
            finally
            {
                // Removes the NSUpgrade folder, so each run starts with no earlier copy.
                Directory.Delete(Path.GetDirectoryName(copy), true);
            }
        }

        [Fact]
        public void NetworkDiagnosticsAndMasterShown_NmeaOutputConfiguredOnlyOnTheMaster()
        {
            _program.OpenSystemSetup();
            NavScrollingGridDialog network = Open("Network Diagnostics");
            // Index 1 of a labelled row is its value column.
            Assert.Equal(Environment.MachineName, Row(network, "Machine Name:")[1]);
            // The card the setting names (here the loopback card)
            Assert.Equal(new[] { "lo", "127.0.0.1", "255.0.0.0" }, new[] { "lo", "IP Address:", "Subnet:" }.Select(row => Row(network, row)[row == "lo" ? 0 : 1]));
            _program.PressDialog("btnBottom");
            NavScrollingGridDialog nmea = Open("InstallationConfigureNMEA");
            Assert.Equal("Configure NMEA output", nmea.DialogTitle);
            Assert.Equal("Yes", Row(nmea, "GGA")[1]);
            _program.PressDialog("btnReturn");
            // The second return leaves System Setup, which is opened again once the master has
            // been changed.
            _program.PressDialog("btnReturn");

            // Makes CHARTROOM the master; the status it replaces is kept in master and put back in
            // finally.
            MasterStatusChangedEventArgs master = SetMaster(new MasterStatusChangedEventArgs("CHARTROOM", Environment.MachineName, false, DateTime.Now));
            try
            {
                _program.OpenSystemSetup();
                NavTreeButton leaf = _program.Leaf<NavTreeButton>("InstallationChangeMaster");
                Assert.Equal("Change Master (CHARTROOM)", leaf.Title);
                leaf.Press();
                Form status = Application.OpenForms["MasterStatusDialog"];
                Assert.Contains("Master: CHARTROOM", status.Controls["lblStatus"].Text);
                Assert.Contains("(Not master)", status.Controls["lblStatus"].Text);
                status.Close();

                nmea = Open("InstallationConfigureNMEA");
                // On a machine that is not the master, the NMEA grid is titled from the
                // translation key, has no rows, and its Save button is disabled.
                Assert.Equal(LT.Get("NMEASetup DialogTitle Not Master"), nmea.DialogTitle);
                Assert.Empty(nmea.GridRows());
                Assert.Equal(ButtonState.Disabled, nmea.DialogMenu.GetButton("btnSave").State);
            }
            finally
            {
                SetMaster(master);
            }
        }

        [Fact]
        public void VesselStatisticsStoredAndReadBack_ASafeDepthNotAboveTheDraftWarned()
        {
            _program.OpenSystemSetup();
            ShellHarness.Type(_program.Leaf<NavNumericBox>("VesselCruisingSpeed"), "25");
            ShellHarness.Type(_program.Leaf<NavNumericBox>("VesselDraft"), "6.00");
            // A draft of 6.00 entered on its own raises no warning, so System Setup is still on
            // top.
            Assert.IsType<SystemSetupDialog>(_program.Top);
            // A safe depth of 5.00 is below the 6.00 draft and brings the warning. 9.00 then
            // passes, but raising the draft to 9.50 warns again, so the check runs from either
            // field.
            ShellHarness.Type(_program.Leaf<NavNumericBox>("VesselSafeDepth"), "5.00");
            Assert.Equal(LT.Get("_SafeDepthMessage"), Message);
            _program.PressDialog("btnBottom");
            ShellHarness.Type(_program.Leaf<NavNumericBox>("VesselSafeDepth"), "9.00");
            ShellHarness.Type(_program.Leaf<NavNumericBox>("VesselDraft"), "9.50");
            Assert.Equal(LT.Get("_SafeDepthMessage"), Message);
            _program.PressDialog("btnBottom");
            _program.PressDialog("btnReturn");

            TestSupport.RestartDataCache();
            _program.OpenSystemSetup();
            Assert.Equal("25", _program.Leaf<NavNumericBox>("VesselCruisingSpeed").Content);
            // The warning does not reject a value: the 9.50 draft entered with a warning still
            // comes back after the restart.
            Assert.Equal("9.50", _program.Leaf<NavNumericBox>("VesselDraft").Content);
            Assert.Equal("9.00", _program.Leaf<NavNumericBox>("VesselSafeDepth").Content);
        }
    }
}
