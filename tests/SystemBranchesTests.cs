/*
 * Tests for System Setup's System, Import/Export, Backup/Restore and factory-default branches,
 * driven through a ShellHarness the way a user presses leaves and message buttons. xUnit builds a
 * new instance of the class for each test and disposes it afterwards, so each test gets its own
 * harness and restart counter, and Dispose undoes the shared state a test may change: the drive
 * folder, the German strings file, the language, the separator and the cached settings. Tests for
 * other products go through InProgram, which runs the check in a new AppDomain whose App.config
 * has the given keys replaced, so singletons there start fresh.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Torrimex.Navsuite.Applications.Dialog.SetUp;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.DateTimeProvider;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.Common.UnitConversion;
using Torrimex.Navsuite.Data.NavigationData;
using Torrimex.Navsuite.DatabaseServer;
using Torrimex.Navsuite.DataCaching;
using Torrimex.Navsuite.HardwareServiceInterface;
using Torrimex.Navsuite.Logging;
using Torrimex.Navsuite.SetupProperties;
using Torrimex.Toolkit.LanguageTranslation;
using Xunit;

namespace Torrimex.Navsuite.Applications.Dialog.Tests
{
    /// <summary>
    /// System Setup's System, Import/Export, Backup/Restore and factory-default branches from the
    /// program's start, and the trees of the other products (a program started with their settings).
    /// </summary>
    public class SystemBranchesTests : IDisposable
    {
        /// <summary>
        /// Folder the program is given as its removable drive; it is deleted in Dispose, including
        /// when a check in another AppDomain created it, since the path is the same.
        /// </summary>
        private static readonly string Drive = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestDrives", "E");
        /// <summary>
        /// A strings file put here adds "Deutsch" to the language list; Dispose deletes it so later
        /// tests see only English-US.
        /// </summary>
        private static readonly string German = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Strings.Deutsch.txt");
        private readonly ShellHarness _program = new ShellHarness();
        /// <summary>
        /// Number of restart requests seen in this AppDomain; checks run through InProgram cannot
        /// see it and keep their own counter.
        /// </summary>
        private int _restarts;

        public SystemBranchesTests()
        {
            // AppRestarter.Instance is shared by every test in this AppDomain, so the handler is
            // removed again in Dispose.
            AppRestarter.Instance.RestartRequested += CountRestart;
        }

        private void CountRestart(object sender, RestartRequestedEventArgs e)
        {
            _restarts++;
        }

        public void Dispose()
        {
            // Unsubscribing first means restarts caused by the clean-up below are not counted
            // against a disposed test.
            AppRestarter.Instance.RestartRequested -= CountRestart;
            _program.Dispose();
            // RestoreBackupForm windows open as separate forms outside the harness, so they stay
            // open after the shell is disposed and are closed here; ToArray copies the list
            // because closing a form changes Application.OpenForms.
            foreach (Form form in Application.OpenForms.OfType<RestoreBackupForm>().ToArray())
            {
                form.Close();
            }
            if (Directory.Exists(Drive))
            {
                Directory.Delete(Drive, true);
            }
            File.Delete(German);
            // Language and separator are static state of LT; both are set back to the values the
            // other tests expect.
            LT.SetLanguage("English-US");
            LT.DecimalSeparator = ".";
            // Done last so the next test reads the settings as stored after the clean-up, not the
            // objects this test changed.
            Restart();
        }

        /// <summary>
        /// The data cache and the local settings read again, as at the program's start.
        /// </summary>
        private static void Restart()
        {
            TestSupport.RestartDataCache();
            // Clearing the static field makes the next LocalSetupProperties.Instance build a new
            // object, so values set in memory during a test are replaced by what was written to
            // storage.
            typeof(LocalSetupProperties).GetField("_Instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>
        /// Runs a check in a program started with other App.config settings ("key=value;...").
        /// </summary>
        private static void InProgram(string settings, CrossAppDomainDelegate check)
        {
            XDocument config = XDocument.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            XElement appSettings = config.Root.Element("appSettings");
            // Each "key=value" pair replaces any existing key. For example,
            // "Product=USB;MasterNode=OTHER;Features=;AIS=false" gives four pairs, and "Features="
            // sets Features to an empty value. A pair without '=' has no setting[1] and throws.
            foreach (string[] setting in settings.Split(';').Select(s => s.Split('=')))
            {
                appSettings.Elements().Where(e => (string)e.Attribute("key") == setting[0]).Remove();
                appSettings.Add(new XElement("add", new XAttribute("key", setting[0]), new XAttribute("value", setting[1])));
            }
            // Every call writes the same temporary file, which the new AppDomain reads as its
            // configuration.
            string file = Path.Combine(Path.GetTempPath(), "Product.config");
            config.Save(file);
            // Same ApplicationBase as this test, so the new domain loads the same assemblies and
            // data files but with its own statics and the edited settings.
            AppDomain program = AppDomain.CreateDomain("Product", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = file });
            // The check travels as domain data, and the callback below captures nothing of this
            // domain; it fetches the check in the new domain and runs it there.
            program.SetData("check", check);
            program.DoCallBack(() =>
            {
                try
                {
                    ((CrossAppDomainDelegate)AppDomain.CurrentDomain.GetData("check"))();
                }
                catch (Exception e)
                {
                    // Only the exception text is kept, so a plain string is all that comes back
                    // across the domain boundary.
                    AppDomain.CurrentDomain.SetData("failure", e.ToString());
                }
            });
            // Read before Unload, because the domain's data is gone once it is unloaded; a null
            // result means the check passed, otherwise the assert shows the exception text.
            string failure = (string)program.GetData("failure");
            AppDomain.Unload(program);
            Assert.Null(failure);
        }

        private static string Message(ShellHarness program)
        {
            // Throws InvalidCastException when the top dialog is not a message, which fails the
            // test at that point.
            return ((NavMessageDialog)program.Top).Message;
        }

        private static void Press(ShellHarness program, string leaf)
        {
            program.Leaf<NavTreeLeaf>(leaf).Press();
        }

        private static string[] Leaves(ShellHarness program, string leaf)
        {
            // Names of all leaves in the same branch as the given leaf, in control order, so an
            // assert can compare both which leaves a product has and their order.
            return program.Leaf<Control>(leaf).Parent.Controls.Cast<Control>().Select(c => c.Name).ToArray();
        }

        [Fact]
        public void ProcessorNameIsRefusedOrRevertedOrTakenWithARestartOfTheMachine()
        {
            string machine = Environment.MachineName;
            // A UNC path naming this machine, so the test can check that a rename rewrites the
            // host part of the path.
            GlobalProperties.Instance.EntertainmentMusicLibraryLocation = @"\\" + machine + @"\Media\Music";
            _program.OpenSystemSetup();
            NavTextBox name = _program.Leaf<NavTextBox>("DeviceName");
            // A name with a space is refused; after confirming, the message appears and the leaf
            // shows the old name again.
            ShellHarness.Type(name, "bad name");
            _program.PressDialog("btnTop");
            Assert.Equal("Name Change Failed. Invalid name entered", Message(_program));
            Assert.Equal(machine, name.Content);
            // btnBottom closes the message; then the next btnBottom declines the rename, so the
            // name is unchanged.
            _program.PressDialog("btnBottom");
            ShellHarness.Type(name, "bridge2");
            _program.PressDialog("btnBottom");
            Assert.Equal(machine, name.Content);

            ShellHarness.Type(name, "bridge2");
            _program.PressDialog("btnTop");
            // The confirmed name is stored upper-cased ("bridge2" becomes "BRIDGE2"), the music
            // path's host is replaced, and the shell is disposed as for a restart of the machine.
            Assert.Equal("BRIDGE2", File.ReadAllText(Path.Combine(DataCache.Instance.DataFolder, "MachineName.marker")));
            Assert.Equal(@"\\BRIDGE2\Media\Music", GlobalProperties.Instance.EntertainmentMusicLibraryLocation);
            Assert.True(_program.Shell.IsDisposed);
        }

        [Fact]
        public void LanguageListsTheStringsFilesAndIsTakenOnlyWhenTheRestartIsConfirmed()
        {
            // One tab-separated entry is enough for the file to be listed as a language and to
            // translate "Language".
            File.WriteAllText(German, "Language\tSprache\n");
            _program.OpenSystemSetup();
            NavListBox language = _program.Leaf<NavListBox>("SystemLanguage");
            // Column 1 of ListKeyValues holds the displayed names; Deutsch comes first, before
            // English-US.
            Assert.Equal(new[] { "Deutsch", "English-US" }, new[] { language.ListKeyValues[0, 1], language.ListKeyValues[1, 1] });
            ShellHarness.Pick(language, "Deutsch");
            _program.PressDialog("btnBottom");
            // Declining the restart puts the list back to the current language.
            Assert.Equal("English-US", language.Content);
            ShellHarness.Pick(language, "Deutsch");
            _program.PressDialog("btnTop");

            Assert.Equal("Sprache", LT.Get("Language"));
            Assert.Equal(1, _restarts);
            // The stored value is checked only after the settings are read again, so it comes from
            // storage and not from the object in memory.
            Restart();
            Assert.Equal("Deutsch", LocalSetupProperties.Instance.SystemLanguage);
        }

        [Fact]
        public void SeparatorAndFormatsAreStored_TimeZoneOpensItsDialog()
        {
            _program.OpenSystemSetup();
            ShellHarness.Pick(_program.Leaf<NavListBox>("DecSep"), "Comma (,)");
            // Picking the comma asks a question; confirming it is the single restart counted
            // below.
            _program.PressDialog("btnTop");
            ShellHarness.Pick(_program.Leaf<NavListBox>("SystemTimeFormat"), "12");
            ShellHarness.Pick(_program.Leaf<NavListBox>("DateFormat"), "DD/MM/YY");
            Press(_program, "SystemTimeZone");
            Assert.Equal("ChooseTimeZone", _program.Top.Key);
            Assert.Equal(1, _restarts);

            Restart();
            // The program's start reads the local settings: the separator stored is taken.
            LT.SetLanguage(LocalSetupProperties.Instance.SystemLanguage);
            Assert.Equal(",", LT.DecimalSeparator);
            // The "12" format applies to both local time and UTC, shown as the units 12L and 12U,
            // and the "DD/MM/YY" choice is stored as the .NET pattern "dd/MM/yy".
            Assert.Equal("12L", NauticalFormatProvider.Instance.GetUnitInfo("TimeLocal").CurrentUnit);
            Assert.Equal("12U", NauticalFormatProvider.Instance.GetUnitInfo("UTC").CurrentUnit);
            Assert.Equal("dd/MM/yy", GlobalProperties.Instance.SystemDateFormat);
        }

        [Fact]
        public void RestartOnlyWhenConfirmed_TheTimeCorrectWhenThePositionSourceAgrees()
        {
            _program.OpenSystemSetup();
            Press(_program, "RestartSoftware");
            // btnBottom declines, so no restart is counted; the second press with btnTop confirms.
            _program.PressDialog("btnBottom");
            Assert.Equal(0, _restarts);
            Press(_program, "RestartSoftware");
            _program.PressDialog("btnTop");
            Assert.Equal(1, _restarts);
            Press(_program, "SynchroniseTime");
            // In the default program the position source's time agrees with the system clock, so
            // no synchronisation is offered.
            Assert.Equal("The system time is correct.", Message(_program));
        }

        [Fact]
        public void TimeSynchronisedToThePositionSourceOnlyWhenConfirmed_TheDisplaysClockKeepsItThroughTheRestart()
        {
            string bus = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SimNetBus.txt");
            // Both the text and the write time of the shipped bus file are kept so the finally
            // block can put both back.
            string shipped = File.ReadAllText(bus);
            DateTime written = File.GetLastWriteTimeUtc(bus);
            // The edited bus file gives the position source a time that, as the test expects,
            // shows as an error of 90 in UtcError.
            File.WriteAllText(bus, shipped.Replace("time\t0", "time\t90"));
            try
            {
                InProgram("Product=CyvofenPC", () =>
                {
                    using (ShellHarness program = new ShellHarness())
                    {
                        int restarts = 0;
                        // This handler is inside the new AppDomain, whose AppRestarter is separate
                        // from the one counted in _restarts.
                        AppRestarter.Instance.RestartRequested += (sender, e) => restarts++;
                        // Polls every 100 ms until the position source has reported the 90-second
                        // error, waiting at most 5 seconds; if it never arrives, the asserts below
                        // fail.
                        for (Stopwatch watch = Stopwatch.StartNew(); NSDateTime.Instance.UtcError != 90 && watch.ElapsedMilliseconds < 5000;)
                        {
                            Thread.Sleep(100);
                        }
                        program.OpenSystemSetup();
                        Press(program, "SynchroniseTime");
                        program.PressDialog("btnBottom");
                        // After declining, the error is still 90 and no restart was requested.
                        Assert.Equal(90, NSDateTime.Instance.UtcError);
                        Assert.Equal(0, restarts);
                        Press(program, "SynchroniseTime");
                        program.PressDialog("btnTop");
                        Assert.Equal(1, restarts);
                        // With precision 0 the offset is rounded to whole seconds, so the clock
                        // must now run 90 seconds ahead of the system clock.
                        Assert.Equal(90, (NSDateTime.Instance.UtcNow - DateTime.UtcNow).TotalSeconds, 0);
                    }
                });
                InProgram("Product=CyvofenPC", () =>
                {
                    using (ShellHarness program = new ShellHarness())
                    {
                        // A new AppDomain starts with fresh statics, yet the 90-second offset is
                        // still there, so it was kept across the restart.
                        Assert.Equal(90, (NSDateTime.Instance.UtcNow - DateTime.UtcNow).TotalSeconds, 0);
                        // A time from the position source (sent every second).
                        Thread.Sleep(1500);
                        program.OpenSystemSetup();
                        Press(program, "SynchroniseTime");
                        Assert.Equal("The system time is correct.", Message(program));
                    }
                });
            }
            finally
            {
                File.WriteAllText(bus, shipped);
                File.SetLastWriteTimeUtc(bus, written);
                // Besides restoring the bus file, the clock file this run may leave behind is
                // deleted, so later tests do not start with the 90-second offset.
                File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SystemClock.txt"));
            }
        }

        [Fact]
        public void EachDisplayBacklightLeafSetsItsOwnDisplay()
        {
            _program.OpenSystemSetup();
            ShellHarness.Type(_program.Leaf<NavNumericBox>("SystemDisplayOneBacklightLevel"), "10");
            ShellHarness.Type(_program.Leaf<NavNumericBox>("SystemDisplayTwoBacklightLevel"), "20");
            // The hardware level is compared with BacklightForm.Percentage(9); typing into each
            // leaf changes only its own display's value.
            Assert.Equal(BacklightForm.Percentage(9), HardwareServiceHelper.CipController.GetScreenBacklightLevel());
            // Closing and reopening System Setup shows that the leaves read back the stored
            // levels, 10 and 20.
            _program.PressDialog("btnReturn");

            _program.OpenSystemSetup();
            Assert.Equal("10", _program.Leaf<NavNumericBox>("SystemDisplayOneBacklightLevel").Content);
            Assert.Equal("20", _program.Leaf<NavNumericBox>("SystemDisplayTwoBacklightLevel").Content);
        }

        [Fact]
        public void ChannelDiagnosticsReportTheSnapshot_AndCopyTheDataSetsAndTheTraceToTheDrive()
        {
            // As the program's start: the trace is written to the data folder.
            string trace = Path.Combine(DataCache.Instance.DataFolder, "Trace");
            TraceLogFilter.WriteToFolder(trace);
            // The listener is looked up by the folder name it was added under, so the finally
            // block can remove and close it; this releases Trace.log and stops later tests writing
            // to it.
            TraceListener listener = Trace.Listeners[trace];
            try
            {
                // A known channel value, so the snapshot in the message and the copied trace can
                // both be checked for "Const.Draft = 1.5".
                Navsuite.ChannelManager.ChannelManager.Instance.SetValue("Const.Draft", 1.5);
                GlobalProperties.Instance.SystemDateFormat = "dd/MM/yy";
                LocalSetupProperties.Instance.SystemLanguage = "English-US";
                Directory.CreateDirectory(Drive);
                _program.OpenSystemSetup();
                Press(_program, "DataChannelDiagnostics");

                Assert.Equal("File copy complete", Message(_program));
                // Exactly one DiagnosticFileSave folder must exist on the drive; Single throws if
                // there are none or several.
                string copy = Directory.GetDirectories(Drive, "DiagnosticFileSave*").Single();
                Assert.Contains("dd/MM/yy", File.ReadAllText(Path.Combine(copy, "GlobalData", "GlobalSettingsData.xml")));
                Assert.True(File.Exists(Path.Combine(copy, "LocalData", "NavsuiteLocalSettings.xml")));
                Assert.Contains("Const.Draft = 1.5", File.ReadAllText(Path.Combine(copy, "Trace", "Trace.log")));
                _program.PressDialog("btnBottom");
                // The two btnBottom presses move past the copy message to the one holding the
                // snapshot, which starts with the channel line.
                _program.PressDialog("btnBottom");
                Assert.StartsWith("Const.Draft = 1.5", Message(_program));
            }
            finally
            {
                Trace.Listeners.Remove(listener);
                listener.Close();
            }
        }

        [Fact]
        public void BackupLeavesOpenTheirDataAndEachResetLeafResetsItsOwn()
        {
            _program.OpenSystemSetup();
            Press(_program, "SystemRestoreNavigationData");
            Press(_program, "SystemRestoreLocalSettings");
            Press(_program, "SystemRestoreGlobalSettings");
            // Each press opens its own RestoreBackupForm, and the titles are in the order the
            // leaves were pressed.
            Assert.Equal(new[] { "Backup/Restore: Routes Tracks and Waypoints", "Backup/Restore: Local Settings", "Backup/Restore: Global Settings" },
                Application.OpenForms.OfType<RestoreBackupForm>().Select(f => f.Text));

            foreach (string data in new[] { "Local", "Global" })
            {
                // Both settings are set away from their defaults on each pass, so each reset shows
                // what it changed and what it left alone.
                LocalSetupProperties.Instance.SystemLanguage = "Deutsch";
                GlobalProperties.Instance.SystemDateFormat = "dd/MM/yy";
                Press(_program, "SystemRestore" + data + "DataFactoryDefaults");
                // Last() is the form opened by this pass's press; pressing its btnOk carries out
                // the reset.
                TestSupport.Find<Button>(Application.OpenForms.OfType<RestoreBackupForm>().Last()).Single(b => b.Name == "btnOk").PerformClick();
                Restart();
                // Resetting local settings sets the language back to English-US but leaves the
                // date format at dd/MM/yy; resetting global settings sets the date format back to
                // MM/dd/yy but leaves the language at Deutsch.
                Assert.Equal(data == "Local" ? "English-US" : "Deutsch", LocalSetupProperties.Instance.SystemLanguage);
                Assert.Equal(data == "Local" ? "dd/MM/yy" : "MM/dd/yy", GlobalProperties.Instance.SystemDateFormat);
            }
        }

        [Fact]
        public void Cyvofen6000iHasItsSystemLeaves_KeypadSettingsAreReadBack_ResolutionRestarts()
        {
            InProgram("Product=Cyvofen6000i", () =>
            {
                using (ShellHarness program = new ShellHarness())
                {
                    SystemSetupDialog dialog = program.OpenSystemSetup();
                    Assert.Equal(new[] { "DeviceName", "ScreenResolution", "SystemLanguage", "DecSep", "SystemTimeZone", "SystemTimeFormat", "DateFormat", "SystemKeyboardBeeps", "SystemKeypadBacklightLevel", "SystemCalibrateScreen", "RestartSoftware", "SynchroniseTime", "DataChannelDiagnostics" },
                        Leaves(program, "DeviceName"));
                    Press(program, "SystemCalibrateScreen");
                    // On this product, calibrating the screen opens no dialog over System Setup.
                    Assert.Same(dialog, program.Top);
                    foreach (bool beeps in new[] { false, true })
                    {
                        // On the first pass (beeps false) the box must start checked; pressing it
                        // unchecks it and 40 is stored. The second pass then needs it unchecked
                        // after reopening, so the stored value was read back, and leaves it
                        // checked with 60.
                        Assert.NotEqual(beeps, program.Leaf<NavCheckBox>("SystemKeyboardBeeps").Checked);
                        Press(program, "SystemKeyboardBeeps");
                        ShellHarness.Type(program.Leaf<NavNumericBox>("SystemKeypadBacklightLevel"), beeps ? "60" : "40");
                        program.PressDialog("btnReturn");
                        program.OpenSystemSetup();
                    }
                    Assert.True(program.Leaf<NavCheckBox>("SystemKeyboardBeeps").Checked);
                    Assert.Equal("60", program.Leaf<NavNumericBox>("SystemKeypadBacklightLevel").Content);

                    int restarts = 0;
                    AppRestarter.Instance.RestartRequested += (sender, e) => restarts++;
                    // Confirming a new resolution asks for exactly one restart.
                    ShellHarness.Pick(program.Leaf<NavListBox>("ScreenResolution"), "800x600");
                    program.PressDialog("btnTop");
                    Assert.Equal(1, restarts);
                }
            });
        }

        [Fact]
        public void OnAUsbDisplayThatIsNotMasterTheMastersJobsAreRefused_AndImportReportsWhatItTookFromTheDrive()
        {
            InProgram("Product=USB;MasterNode=OTHER;Features=;AIS=false", () =>
            {
                using (ShellHarness program = new ShellHarness())
                {
                    SystemSetupDialog dialog = program.OpenSystemSetup();
                    // A USB display without the feature keys shows these branches in this order.
                    Assert.Equal(new[] { "Units", "Navigation", "Chart", "Tracks", "Radar", "Sounder", "Entertainment", "Installation", "Vessel Statistics", "System", "Import/Export", "Backup/Restore", "Reset To Factory Defaults" },
                        TestSupport.Find<NavTreeBranch>(dialog).Select(b => b.Title));
                    Assert.Equal(new[] { "DeviceName", "SystemLanguage", "SystemTimeFormat", "DateFormat", "RestartSoftware", "SynchroniseTime", "DataChannelDiagnostics" }, Leaves(program, "DeviceName"));
                    Press(program, "DataChannelDiagnostics");
                    // Diagnostics open nothing on a display that is not the master.
                    Assert.Same(dialog, program.Top);

                    // Navigation data and global settings belong to the master, so each of these
                    // leaves only shows a message naming the master node OTHER.
                    foreach (string leaf in new[] { "SystemRestoreNavigationData", "SystemRestoreGlobalSettings", "SystemRestoreNavigationDataFactoryDefaults", "SystemRestoreGlobalDataFactoryDefaults" })
                    {
                        Press(program, leaf);
                        Assert.Contains("master display (OTHER)", Message(program));
                        program.PressDialog("btnBottom");
                    }
                    // Local settings belong to this display, so their reset still opens a form.
                    Press(program, "SystemRestoreLocalDataFactoryDefaults");
                    Assert.Single(Application.OpenForms.OfType<RestoreBackupForm>());

                    Press(program, "ChartingImportCyvofen");
                    Assert.Equal("No removable drive was found.", Message(program));
                    program.PressDialog("btnBottom");
                    Directory.CreateDirectory(Drive);
                    File.WriteAllLines(Path.Combine(Drive, "trip.txt"), new[] { "NORTHSTAR 6000i ROUTES AND WAYPOINTS", "WPT,HOME,50.5,-1.25", "WPT,BUOY,50.6,-1.3", "RTE,OUT,HOME,BUOY", "RTE,BACK,HOME" });
                    Press(program, "ChartingImportCyvofen");
                    program.PressDialog("btnTop");
                    Assert.Contains("trip.txt, line 5: a route needs a name and at least two waypoints", Message(program));
                    Assert.Contains("trip.txt: 2 waypoints and 1 routes imported", Message(program));
                    // The data cache is started again, so the count of 2 comes from the saved data
                    // set and not from memory.
                    TestSupport.RestartDataCache();
                    Assert.Equal(2, ((WaypointRouteData)DataCache.Instance.GetDataSet(typeof(WaypointRouteData))).Waypoints.Rows.Count);
                }
            });
        }
    }
}
