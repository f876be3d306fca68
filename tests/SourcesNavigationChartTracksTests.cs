/*
 * Drives System Setup's Data Sources, Navigation, Chart and Tracks leaves through a ShellHarness,
 * with each test opening System Setup itself. Values are set through the leaves. Reopen then
 * closes the dialog, restarts the data cache and opens the dialog again, so the checks that follow
 * read the leaves and global settings back from what was stored. Several leaves ask first in a
 * message, which the tests answer with its top or bottom button.
 */
using System;
using System.Linq;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.DeviceManagement;
using Torrimex.Navsuite.SetupProperties;
using Xunit;

namespace Torrimex.Navsuite.Applications.Dialog.Tests
{
    /// <summary>
    /// System Setup's Data Sources, Navigation, Chart and Tracks leaves, from the program's start.
    /// </summary>
    public class SourcesNavigationChartTracksTests : IDisposable
    {
        /// <summary>
        /// Built for each test, since xUnit makes a new instance per test; Dispose disposes it.
        /// </summary>
        private readonly ShellHarness _program = new ShellHarness();

        public void Dispose()
        {
            _program.Dispose();
        }

        private void Press(string leaf)
        {
            _program.Leaf<NavTreeLeaf>(leaf).Press();
        }

        private void Pick(string leaf, string text)
        {
            ShellHarness.Pick(_program.Leaf<NavListBox>(leaf), text);
        }

        private void Type(string leaf, string text)
        {
            ShellHarness.Type(_program.Leaf<NavTextBoxBase>(leaf), text);
        }

        private string Content(string leaf)
        {
            return _program.Leaf<NavListBox>(leaf).Content;
        }

        private string Number(string leaf)
        {
            return _program.Leaf<NavTextBoxBase>(leaf).Content;
        }

        /// <summary>
        /// Closes System Setup, restarts the data cache as a restart of the program would and opens it again.
        /// </summary>
        private void Reopen()
        {
            _program.PressDialog("btnReturn");
            TestSupport.RestartDataCache();
            _program.OpenSystemSetup();
        }

        [Fact]
        public void DataSourcesAreSelectedAutomaticallyOnlyWhenConfirmedAndResetLocallyOrGloballyAfterAsking()
        {
            _program.OpenSystemSetup();
            // After two presses of the local reset, the Position list is expected to show that
            // there are no data sources.
            Press("LocalResetDataSources");
            Press("LocalResetDataSources");
            Assert.Equal(SimnetKeypadManager.TEXT_NO_DATA_SOURCES, Content("Position"));

            Pick("Position", "NSE12 GPS");
            Assert.Equal("NSE12 GPS", Content("Position"));
            // The picked source also becomes the keypad manager's selected position source, named
            // by the part before its description.
            Assert.Equal("NSE12", SimnetKeypadManager.Instance.GetSelectedSourcePosition());

            Press("AutoDataSourceSelection");
            // Declining automatic selection keeps the picked source. Confirming it chooses GS15
            // GPS and the RC42 compass.
            _program.PressDialog("btnBottom");
            Assert.Equal("NSE12 GPS", Content("Position"));
            Press("AutoDataSourceSelection");
            _program.PressDialog("btnTop");
            Assert.Equal("GS15 GPS", Content("Position"));
            Assert.Equal("RC42 Rate Compass", Content("Compass"));

            Pick("Position", "NSE12 GPS");
            // The global reset asks first, and the source stays unchanged until the top button
            // confirms.
            Press("GlobalResetDataSources");
            Assert.Equal("NSE12 GPS", Content("Position"));
            _program.PressDialog("btnTop");
            Assert.Equal("GS15 GPS", Content("Position"));
        }

        [Fact]
        public void NavigationLeavesAreStoredAndReadBackAfterARestart()
        {
            _program.OpenSystemSetup();
            Pick("BearingMode", "True");
            Pick("AutopilotMode", "Auto");
            Pick("NavigationPositionFormat", "Decimal Degrees");
            Assert.Equal("Decimal Degrees", Content("NavigationPositionFormat"));
            Type("NavigationPredictorLength", "12");
            Type("NavigationLookAheadDistance", "40");
            // A typed 200 is expected back as 100 after the restart.
            Type("NavigationCentreCircle", "200");
            Type("NavigationAngleDelay", "45");
            Type("NavigationWaypointArrival", "0.5");
            Pick("NavigationEndOfRoute", "Keep Navigating");
            Press("NavigationPhantomLoran");
            Pick("Preferred TDs", "2/4");

            Press("NavigationGRI");
            NavScrollingGridDialog gri = (NavScrollingGridDialog)_program.Top;
            // Row 10 of the GRI grid is picked and confirmed; after the restart the button's title
            // is expected to contain 8970 Great Lakes.
            gri.GridToggleRow(10);
            _program.PressDialog("btnOK");
            Assert.IsType<SystemSetupDialog>(_program.Top);

            Reopen();
            Assert.Equal(BearingMode.True, GlobalProperties.Instance.PositionBearingMode);
            Assert.Equal("Auto", Content("AutopilotMode"));
            Assert.Equal("Decimal Degrees", Content("NavigationPositionFormat"));
            Assert.Equal(new[] { "12", "40", "100", "45", "0.50" }, new[] { "NavigationPredictorLength", "NavigationLookAheadDistance", "NavigationCentreCircle", "NavigationAngleDelay", "NavigationWaypointArrival" }.Select(Number));
            // The waypoint arrival of 0.5, shown as 0.50, is stored as 926 m, which is 0.5
            // nautical miles at 1852 m each.
            Assert.Equal(926, GlobalProperties.Instance.NavigationWaypointArrivalDistance.InMeters, 6);
            Assert.Equal("Keep Navigating", Content("NavigationEndOfRoute"));
            Assert.True(_program.Leaf<NavCheckBox>("NavigationPhantomLoran").Checked);
            Assert.Equal("2/4", Content("Preferred TDs"));
            Assert.Contains("8970 Great Lakes", _program.Leaf<NavTreeButton>("NavigationGRI").Title);
        }

        [Fact]
        public void ChartLeavesAreStoredAndTheCMapJobsEndInTheirRequestOrMessage()
        {
            _program.OpenSystemSetup();
            Pick("ChartingDefaultEventIcon", "Fish");
            Pick("ChartingDefaultWaypointIcon", "Anchor");
            // The highlight box is toggled from whatever state it starts in, and is checked as the
            // opposite state after the restart.
            bool highlight = _program.Leaf<NavCheckBox>("ChartingHighlightDanger").Checked;
            Press("ChartingHighlightDanger");
            Pick("ChartingGaurdZoneAngle", "60");
            Type("ChartingPredictionTime", "20");
            Type("ChartingDeepContour", "100");

            // Diagnostics reports the chart server as unavailable, and the DVD image job asks for
            // a DVD drive; each message is closed by one of its buttons.
            Press("CMapChartDiagnostics");
            Assert.Contains("Chart server: Unavailable", ((NavMessageDialog)_program.Top).Message);
            _program.PressDialog("btnBottom");
            Press("ChartingCMapDVDImage");
            Assert.Equal("DVD ROM drive is required", ((NavMessageDialog)_program.Top).Message);
            _program.PressDialog("btnTop");

            Reopen();
            Assert.Equal("Fish", GlobalProperties.Instance.ChartingDefaultEventMarkIcon.IconID);
            Assert.Equal("Anchor", Content("ChartingDefaultWaypointIcon"));
            Assert.Equal(!highlight, _program.Leaf<NavCheckBox>("ChartingHighlightDanger").Checked);
            Assert.Equal("60", Content("ChartingGaurdZoneAngle"));
            Assert.Equal("20", Number("ChartingPredictionTime"));
            // The 100 typed as the deep contour is stored as 30.48 m, which is 100 feet.
            Assert.Equal(30.48, GlobalProperties.Instance.ChartingDeepContour.InMeters, 6);

            // The chart manager opens no dialog; instead the harness records a launch request that
            // names this machine.
            Press("ChartingChartManager");
            Assert.False(_program.Pane.HasOpenDialogs);
            Assert.Equal("Launch: C-Map Chart Manager (" + Environment.MachineName + ")", _program.Request);
        }

        [Fact]
        public void TrackLeavesAreStoredAndRecordingFollowsTheTrackCommand()
        {
            _program.OpenSystemSetup();
            // Recording is toggled from its starting state, and the global setting changes at
            // once, before any restart.
            bool recording = GlobalProperties.Instance.TracksRecordVesselTracks;
            Press("TracksRecordVesselTracks");
            Assert.Equal(!recording, GlobalProperties.Instance.TracksRecordVesselTracks);
            Type("TracksCrossTrackDistance", "500");
            Type("TracksDistanceTrackPoint", "2.5");
            Type("TracksMaxTrackPoints", "500");

            Reopen();
            Assert.Equal(!recording, _program.Leaf<NavCheckBox>("TracksRecordVesselTracks").Checked);
            // Max track points typed as 500 read back as 1000. The cross track of 500 is stored as
            // 152.4 m, which is 500 feet, and the track point distance of 2.5 as 4630 m, which is
            // 2.5 nautical miles.
            Assert.Equal(new[] { "500", "2.50", "1000" }, new[] { "TracksCrossTrackDistance", "TracksDistanceTrackPoint", "TracksMaxTrackPoints" }.Select(Number));
            Assert.Equal(152.4, GlobalProperties.Instance.TracksCrossTrack.InMeters, 6);
            Assert.Equal(4630, GlobalProperties.Instance.TracksDistanceToCreate.InMeters, 6);
        }
    }
}
