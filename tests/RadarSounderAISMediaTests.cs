/*
 * Drives System Setup's Radar, Sounder, AIS and Entertainment leaves through a ShellHarness that
 * the constructor builds with System Setup already open. The tests press leaves, type into boxes
 * and pick grid rows by their codes. The small helpers below all work on the harness's top dialog,
 * so each one only holds while the expected dialog is on top. Stored values are read back after
 * TestSupport.RestartDataCache. Dispose publishes an AIS restore event, disposes the harness and
 * deletes the folders the tests fill with logs, media files and a drive folder.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.Data.GlobalData;
using Torrimex.Navsuite.DataCaching;
using Torrimex.Navsuite.EventMediator;
using Torrimex.Navsuite.EventMediatorPublishableEvents;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.SetupProperties;
using Torrimex.Navsuite.SharedLocalModules;
using Torrimex.Navsuite.SharedLocalModules.AIS;
using Torrimex.Navsuite.Stubs;
using Xunit;
using ButtonState = Torrimex.Navsuite.Common.UI.ButtonState;

namespace Torrimex.Navsuite.Applications.Dialog.Tests
{
    /// <summary>
    /// System Setup's Radar, Sounder, AIS and Entertainment branches, from the program's start.
    /// </summary>
    public class RadarSounderAISMediaTests : IDisposable
    {
        /// <summary>
        /// Folder the library tests create under the test output directory; Dispose deletes it with
        /// everything in it.
        /// </summary>
        private static readonly string Media = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Media");
        /// <summary>
        /// Folder the album picture is written to; Dispose deletes it as well.
        /// </summary>
        private static readonly string Drive = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestDrives", "E");
        private readonly ShellHarness _program;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from a fresh program
        /// with System Setup on top. The application context is initialised before the harness is
        /// made.
        /// </summary>
        public RadarSounderAISMediaTests()
        {
            SingletonApplicationContext.Initialise();
            _program = new ShellHarness();
            _program.OpenSystemSetup();
        }

        public void Dispose()
        {
            // The console's AIS module outlives the program made here.
            EventMediatorFacade.Publish(new AISRestoreLocalSettingsEventArgs());
            _program.Dispose();
            // Each folder is deleted recursively only if it exists, since Directory.Delete throws
            // on a missing folder.
            foreach (string folder in new[] { AppSettingsHelper.RadarLogFileLocation, Media, Drive })
            {
                if (Directory.Exists(folder)) Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Casts whatever dialog is on top, so it throws InvalidCastException while System Setup
        /// itself or a message dialog is on top.
        /// </summary>
        private NavScrollingGridDialog Grid => (NavScrollingGridDialog)_program.Top;

        /// <summary>
        /// Finds a button in the top dialog's main menu panel.
        /// </summary>
        private MultiButton Button(string name) => _program.Top.DialogMenu.GetButton("MainPanel", name);

        private void Press(string leaf) => _program.Leaf<NavTreeLeaf>(leaf).Press();

        private void Type(string leaf, string text) => ShellHarness.Type(_program.Leaf<NavTextBoxBase>(leaf), text);

        /// <summary>
        /// Toggles the row whose Code matches. For the file lists the code is the full path, as the
        /// calls with log, song, cover and trip show. A code that is not found gives index -1,
        /// which is passed on as it is.
        /// </summary>
        private void Pick(string code) => Grid.GridToggleRow(Array.FindIndex(Grid.GridRows(), r => r.Code == code));

        /// <summary>
        /// Texts of one column across every grid row, in display order.
        /// </summary>
        private string[] Column(int column) => Grid.GridRows().Select(r => r.Cells[column].Text).ToArray();

        /// <summary>
        /// The last TextBox in the top dialog, which the details views are expected to fill.
        /// </summary>
        private string Details => TestSupport.Find<TextBox>(_program.Top).Last().Text;

        [Fact]
        public void RadarSettingsAreStoredAndItsInformationShown()
        {
            Type("RadarAntennaHeight", "12.5");
            Type("RadarParkingAngle", "90");
            ShellHarness.Pick(_program.Leaf<NavListBox>("RadarPowerOnAction"), "Remain Off");
            Press("RadarInfo");
            // The information grid's first row, second column is expected to read 1250 after an
            // antenna height of 12.5 is typed.
            Assert.Equal("1250", Grid.GridGetCellText(0, 1));

            // Rebuilds the data cache so that the three values below are read from what was
            // stored.
            TestSupport.RestartDataCache();
            // Compared to 6 decimal places because each value comes back through unit conversion
            // as a double.
            Assert.Equal(12.5, GlobalProperties.Instance.RadarAntennaHeight.InFeet, 6);
            Assert.Equal(90, GlobalProperties.Instance.RadarOpenArrayParkingAngle.InDeg, 6);
            Assert.Equal(PowerOnAction.RemainOff, GlobalProperties.Instance.RadarPowerOnAction);
        }

        [Fact]
        public void RadarLogFileSelectedInTheLeafsDialogIsDeleted()
        {
            // A log file in the radar log folder, with a file of the same name and a .old
            // extension written next to it.
            string log = Path.Combine(AppSettingsHelper.RadarLogFileLocation, "radar1.log");
            Directory.CreateDirectory(AppSettingsHelper.RadarLogFileLocation);
            File.WriteAllText(log, "");
            File.WriteAllText(Path.ChangeExtension(log, "old"), "");

            Press("RadarDeleteLogFile");
            // Both files are listed; they are sorted here because the grid's order is not
            // asserted. Delete stays disabled until a row is picked.
            Assert.Equal(new[] { "radar1.log", "radar1.old" }, Column(0).OrderBy(n => n));
            Assert.Equal(ButtonState.Disabled, Button("btnDelete").State);
            Pick(log);
            // Only the picked .log file is removed, and the list is refreshed to hold the .old
            // file alone.
            Button("btnDelete").Press();

            Assert.False(File.Exists(log));
            Assert.Equal(new[] { "radar1.old" }, Column(0));
        }

        [Fact]
        public void SounderSettingsAreStored_AndATransducerDepthTheModelServerRefusesIsPutBack()
        {
            Type("SounderTransducerDepth", "3.5");
            Type("SounderTemperatureOffset", "1.8");
            Type("SounderTemperatureAveraging", "10");
            Type("SounderSpeedOffset", "0.5");
            Type("SounderSpeedFilter", "2");

            // A value below what the model server accepts is forced in. Content is set directly,
            // then the box's private ContentChanged delegate is fetched by reflection and called,
            // as the box itself would raise it after an edit.
            NavTextBoxBase depth = _program.Leaf<NavTextBoxBase>("SounderTransducerDepth");
            depth.Content = "-1";
            ((NavTextboxContentChangedEventHandler)typeof(NavTextBoxBase).GetField("ContentChanged", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(depth))(depth, new NavTextboxContentChangedArgs("-1"));
            // The refused -1 must be replaced by the earlier 3.5, shown with two decimals.
            Assert.StartsWith("3.50", depth.Content);

            TestSupport.RestartDataCache();
            GlobalProperties settings = GlobalProperties.Instance;
            // The temperature offset typed as 1.8 is expected back as 1. Depth and speed values
            // come back as typed, in feet and knots. All five are rounded to 6 places before the
            // comparison.
            Assert.Equal(new[] { 3.5, 1, 10, 0.5, 2 }, new[] { settings.SounderKeelOffset.InFeet, settings.SounderWaterTemperatureOffset,
                settings.SounderWaterTemperatureFilter, settings.SounderSpeedOffset.InKnots, settings.SounderSpeedFilter.InKnots }.Select(v => Math.Round(v, 6)));
        }

        [Fact]
        public void AISSettingsAreStoredAndResetToFactoryDefaults_ThenItsListDoesNotOpen()
        {
            // Each check box is pressed once, toggling it from its starting state. The asserts
            // below expect the first four on and ProjectedCourse off.
            foreach (string box in new[] { "LostVesselAlarm", "ProximityAlarm", "Simulate", "ShowDangerousOnly", "ProjectedCourse" })
            {
                Press(box);
            }
            Type("AISMMSI", "235000001");
            Type("ProximityRadius", "2");
            Type("TCPAlimit", "15");
            Type("CPAlimit", "0.5");
            Type("FilterByDistance", "10");
            Type("FilterBySpeed", "5");
            Type("ProjectedTime", "30");
            // The picked 5 for icon persistence is expected back as 300 in GoneTimeOutInSec.
            ShellHarness.Pick(_program.Leaf<NavListBox>("RangeRings"), "3");
            ShellHarness.Pick(_program.Leaf<NavListBox>("AISIconPersistence"), "5");

            TestSupport.RestartDataCache();
            GlobalProperties settings = GlobalProperties.Instance;
            Assert.True(settings.AISLostShipAlarmOn && settings.AISProximityAlarmOn && settings.AISSimulationOn);
            // The AIS module's own settings are kept on this console: a module started anew reads them.
            AISHandler restarted = new AISHandler(new AISReceiver(AISReceiver.DefaultTargetsFile));
            Assert.True(restarted.DangerousOnly && !restarted.ProjectedCourse);
            // MMSI, TCPA limit, projected time, range rings and icon timeout are compared as ints;
            // the MMSI is cast from its stored type.
            Assert.Equal(new[] { 235000001, 15, 30, 3, 300 }, new[] { (int)settings.AISMMSI, settings.AISTCPAMin, restarted.ProjectedTime, restarted.RangeRings, restarted.GoneTimeOutInSec });
            // Distances are read as meters and speed as meters per second, then converted back and
            // rounded to 6 places. For example, the 2 NM radius is held as 3704 m.
            Assert.Equal(new[] { 2, 0.5, 10, 5 }, new[] { Distance.Meters(settings.AISProximityRadius).InNM, Distance.Meters(settings.AISCPAMin).InNM,
                Distance.Meters(restarted.FilterDistanceMax).InNM, Speed.MetersPerSecond(restarted.FilterSpeedMin).InKnots }.Select(v => Math.Round(v, 6)));

            // The reset is checked both on the settings object fetched before it and on the shared
            // AIS handler.
            Press("btnResetToFactoryDefaults");
            Assert.False(settings.AISEnabled || settings.AISLostShipAlarmOn);
            Assert.Equal(0, SharedModuleManager.AISHandler.RangeRings);
            // After the reset, the list leaf is expected to open no dialog, which leaves System
            // Setup on top.
            Press("AISList");
            Assert.IsType<SystemSetupDialog>(_program.Top);
        }

        [Fact]
        public void AISListsSortAndShowDetails_VesselTypeFilteredOut_MessagesCleared()
        {
            AISHandler ais = SharedModuleManager.AISHandler;
            // Pumps Windows messages for up to 10 seconds until the AIS handler has at least 6
            // targets and 2 messages. If they never arrive, the loop simply ends and the asserts
            // below fail.
            for (Stopwatch watch = Stopwatch.StartNew(); (ais.AISObjectsCount < 6 || ais.AISMsgCount < 2) && watch.ElapsedMilliseconds < 10000;)
            {
                Application.DoEvents();
            }

            Press("AISList");
            // The sort button shows the current key, Range by default; one press moves it to CPA.
            Assert.Equal("Range", Button("btnSortBy").AdditionalButtonText);
            Button("btnSortBy").Press();
            Assert.Equal("CPA", Button("btnSortBy").AdditionalButtonText);
            Assert.Equal(new[] { "SOLENT TRADER", "ISLAND FERRY" }, Column(0).Take(2));
            // The second row is picked by index; after the CPA sort this is ISLAND FERRY.
            Grid.GridToggleRow(1);
            Button("btnDetails").Press();
            Assert.Contains("Name: ISLAND FERRY", Details);
            // Two returns: the first leaves the details view, the second leaves the list and goes
            // back to System Setup.
            _program.PressDialog("btnReturn");
            _program.PressDialog("btnReturn");

            Press("AISFilterByType");
            // The Tanker row's enabled flag is toggled to No, and FAWLEY SPIRIT is then absent
            // from the target list.
            Pick("Tanker");
            Button("btnAISFilterByTypeEnabled").Press();
            Assert.Equal("No", Grid.GridGetCellText("Tanker", 1));
            _program.PressDialog("btnReturn");
            Press("AISList");
            Assert.DoesNotContain("FAWLEY SPIRIT", Column(0));
            _program.PressDialog("btnReturn");

            Press("AISSafetyMsgs");
            // After one press of sort, the vessel column of the message list is expected in this
            // order.
            Button("btnSortBy").Press();
            Assert.Equal(new[] { "FAWLEY SPIRIT", "ISLAND FERRY" }, Column(1));
            Grid.GridToggleRow(0);
            Button("btnDetails").Press();
            Assert.Contains("RESTRICTED IN ABILITY TO MANOEUVRE", Details);
            _program.PressDialog("btnReturn");
            // Clearing empties both the grid and the handler's own message count.
            Button("btnClear").Press();
            Assert.Empty(Grid.GridRows());
            Assert.Equal(0, ais.AISMsgCount);
        }

        [Fact]
        public void VolumeLevelStored_MusicListedWithItsAlbumImageChosen_VideoRenamedWithItsNameBoxInSightAndDeleted()
        {
            Press("EntertainmentVolumeLevelling");
            Pick("DVDVolume");
            // Opens the slider popup, which is found among the open forms by name, sets it to 70
            // and confirms with OK.
            Button("btnLevel").Press();
            Form slider = Application.OpenForms["SliderPopup"];
            ((TrackBar)slider.Controls["trkValue"]).Value = 70;
            ((System.Windows.Forms.Button)slider.Controls["btnOk"]).PerformClick();
            // A slider closed by its title bar's close box does not close by itself later, saving its level.
            Button("btnLevel").Press();
            // A second popup is set to 30 and closed without OK.
            slider = Application.OpenForms["SliderPopup"];
            ((TrackBar)slider.Controls["trkValue"]).Value = 30;
            slider.Close();
            // Pumps messages for 10.5 seconds, sleeping 20 ms between rounds, so anything the
            // closed slider could still do happens before the level is checked at the end, where
            // it must still be 70.
            for (Stopwatch watch = Stopwatch.StartNew(); watch.ElapsedMilliseconds < 10500; System.Threading.Thread.Sleep(20))
            {
                Application.DoEvents();
            }
            _program.PressDialog("btnReturn");

            // Empty files are enough, since the libraries here only list, copy, rename and delete
            // them.
            string trip = Path.Combine(Media, "Video", "Trip.avi");
            string song = Path.Combine(Media, "Music", "Album", "Song.mp3");
            string cover = Path.Combine(Drive, "Pictures", "cover.jpg");
            foreach (string file in new[] { trip, song, cover })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, "");
            }
            Press("EntertainmentMusicLibrary");
            // Column 1 shows the title, which is the file name without its extension.
            Assert.Equal(new[] { "Song" }, Column(1));
            Pick(song);
            Button("btnEdit").Press();
            // The picture is picked from the drive folder and is expected to be copied as
            // Folder.jpg into the song's album folder.
            Pick(cover);
            Button("btnSelect").Press();
            Assert.True(File.Exists(Path.Combine(Media, "Music", "Album", "Folder.jpg")));
            _program.PressDialog("btnReturn");

            Press("EntertainmentVideoLibrary");
            Pick(trip);
            // The name box must be the control found just inside its own top-left corner, so that
            // no other child of the top dialog covers it.
            TextBox name = (TextBox)_program.Pane.GetControl("txtVideoName");
            Assert.Same(name, _program.Top.GetChildAtPoint(new Point(name.Left + 1, name.Top + 1)));
            name.Text = "Holiday";
            // Renaming changes the file on disk, which is why the next pick uses the new path.
            Button("btnEdit").Press();
            Assert.Equal(new[] { "Holiday" }, Column(1));
            string holiday = Path.Combine(Media, "Video", "Holiday.avi");
            Pick(holiday);
            // Delete asks first: the bottom button keeps the file and the top button deletes it.
            Button("btnDelete").Press();
            _program.PressDialog("btnBottom");
            Assert.True(File.Exists(holiday));
            Button("btnDelete").Press();
            _program.PressDialog("btnTop");
            Assert.False(File.Exists(holiday));

            // The stored volume is the one confirmed with OK, not the 30 from the slider that was
            // closed.
            TestSupport.RestartDataCache();
            EntertainmentSettingsData data = (EntertainmentSettingsData)DataCache.Instance.GetDataSet(typeof(EntertainmentSettingsData));
            Assert.Equal("70", ((EntertainmentSettingsData.SettingsRow)data.Settings.Rows.Find("DVDVolume")).SettingValue);
        }
    }
}
