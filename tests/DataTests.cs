/*
 * Runs backup, restore and factory reset through RestoreBackupForm, and imports route and waypoint
 * files from a temporary RemovableDrive folder. It then checks settings and data sets, also after
 * the data cache is restarted. The constructor calls Dispose, so each test starts with no open
 * restore form, reset data, and no backup or drive folder left by an earlier run; Dispose clears
 * them again after the test.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Torrimex.Navsuite.Data.NavigationData;
using Torrimex.Navsuite.DatabaseServer;
using Torrimex.Navsuite.DataCaching;
using Torrimex.Navsuite.DataCommon;
using Torrimex.Navsuite.Northstar6000iImport;
using Torrimex.Navsuite.SetupProperties;
using Torrimex.Navsuite.Common;
using Xunit;

namespace Torrimex.Navsuite.Applications.Dialog.Tests
{
    public class DataTests : IDisposable
    {
        private readonly string _drive = Path.Combine(Path.GetTempPath(), "RemovableDrive");

        public DataTests()
        {
            Dispose();
        }

        public void Dispose()
        {
            foreach (Form form in Application.OpenForms.OfType<RestoreBackupForm>().ToArray())
            {
                form.Close();
            }
            TestSupport.ResetData();
            // Only existing folders are deleted, since Directory.Delete throws on a missing one.
            foreach (string folder in new[] { AppSettingsHelper.BackupFolder, _drive }.Where(Directory.Exists))
            {
                Directory.Delete(folder, true);
            }
        }

        private static void Click(string button, object backup = null)
        {
            // Works on the most recently opened restore form: it sets the selected backup first
            // (null clears the selection), then clicks the named button.
            RestoreBackupForm form = Application.OpenForms.OfType<RestoreBackupForm>().Last();
            TestSupport.Find<ListBox>(form).Single().SelectedItem = backup;
            TestSupport.Find<Button>(form).Single(b => b.Name == button).PerformClick();
        }

        private static string[] Backups()
        {
            return TestSupport.Find<ListBox>(Application.OpenForms.OfType<RestoreBackupForm>().Last()).Single().Items.Cast<string>().ToArray();
        }

        [Fact]
        public void GlobalSettingsAreBackedUpRestoredAndResetToFactoryDefaults()
        {
            // Kept so that the factory reset can be checked against the shipped value.
            int shipped = GlobalProperties.Instance.TracksMaxTrackPoints;
            GlobalProperties.Instance.TracksMaxTrackPoints = 1234;
            RestoreBackupForm.OpenRestoreBackupForm(new Control(), DataType.GlobalData, Point.Empty);
            Click("btnBackup");
            GlobalProperties.Instance.TracksMaxTrackPoints = 99;
            // Restoring the single backup brings 1234 back over 99, and the value is still 1234
            // after RestartDataCache.
            Click("btnRestore", Backups().Single());

            Assert.Equal(1234, GlobalProperties.Instance.TracksMaxTrackPoints);
            TestSupport.RestartDataCache();
            Assert.Equal(1234, GlobalProperties.Instance.TracksMaxTrackPoints);

            // RestoreFactoryDefaults asks first: Cancel leaves 1234, and Ok puts the shipped value
            // back.
            RestoreBackupForm.RestoreFactoryDefaults(new Control(), DataType.GlobalData, Point.Empty);
            Click("btnCancel");
            Assert.Equal(1234, GlobalProperties.Instance.TracksMaxTrackPoints);
            RestoreBackupForm.RestoreFactoryDefaults(new Control(), DataType.GlobalData, Point.Empty);
            Click("btnOk");
            Assert.Equal(shipped, GlobalProperties.Instance.TracksMaxTrackPoints);
        }

        [Fact]
        public void RestoringABackupOfDefaultsPutsTheDefaultsBack()
        {
            // The backup is taken while TopMenu has no saved value. After TopMenu is saved as "0",
            // the restore makes SettingIsOn return null again, so a setting absent from the backup
            // is removed rather than kept.
            RestoreBackupForm.OpenRestoreBackupForm(new Control(), DataType.LocalData, Point.Empty);
            Click("btnBackup");
            GUIUserSettingsController.Instance.SaveSetting("TopMenu", "0");
            Assert.False(GUIUserSettingsController.Instance.SettingIsOn("TopMenu"));

            Click("btnRestore", Backups().Single());
            Assert.Null(GUIUserSettingsController.Instance.SettingIsOn("TopMenu"));
        }

        [Fact]
        public void SixThousandIFilesAreFoundImportedReportedAndResetToFactoryDefaults()
        {
            Directory.CreateDirectory(_drive);
            // trip.txt holds two waypoints, a blank line and a route through both. bad.txt holds a
            // non-numeric latitude, a route through a missing waypoint and an unknown record.
            // notes.txt lacks the header line.
            File.WriteAllLines(Path.Combine(_drive, "trip.txt"), new[] { "NORTHSTAR 6000i ROUTES AND WAYPOINTS", "WPT,HOME,50.5,-1.25", "", "WPT,BUOY,50.6,-1.3", "RTE,OUT,HOME,BUOY" });
            File.WriteAllLines(Path.Combine(_drive, "bad.txt"), new[] { "NORTHSTAR 6000i ROUTES AND WAYPOINTS", "WPT,X,north,1", "RTE,BACK,NOWHERE,HOME", "ANCHOR" });
            File.WriteAllText(Path.Combine(_drive, "notes.txt"), "shopping list");

            // Only the two files with the 6000i header are found. Their order is not relied on,
            // hence OrderBy.
            IList files = ImportWaypointRouteFile.FindValid6000iRouteWaypointFiles(new[] { _drive });
            Assert.Equal(new[] { "bad.txt", "trip.txt" }, files.Cast<string>().Select(Path.GetFileName).OrderBy(n => n));
            StringBuilder report = new StringBuilder();
            foreach (string file in files)
            {
                ImportWaypointRouteFile.ImportFile(file, report);
            }

            TestSupport.RestartDataCache();
            WaypointRouteData data = (WaypointRouteData)DataCache.Instance.GetDataSet(typeof(WaypointRouteData));
            Assert.Equal(-1.25, data.Waypoints.Rows.Find("HOME")["Longitude"]);
            Assert.Equal(2, data.Waypoints.Rows.Count);
            Assert.Equal("HOME,BUOY", data.Routes.Rows.Find("OUT")["Waypoints"]);
            Assert.Equal(1, data.Routes.Rows.Count);
            string[] lines = report.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Contains("trip.txt: 2 waypoints and 1 routes imported", lines);
            Assert.Contains("bad.txt: 0 waypoints and 0 routes imported", lines);
            Assert.Contains("bad.txt, line 2: a waypoint needs a name, a latitude and a longitude", lines);
            Assert.Contains("bad.txt, line 3: no waypoint NOWHERE", lines);
            Assert.Contains("bad.txt, line 4: not a waypoint or route", lines);

            // The factory reset of navigation data empties both tables of the same data set object
            // read above.
            RestoreBackupForm.RestoreFactoryDefaults(new Control(), DataType.NavigationData, Point.Empty);
            Click("btnOk");
            Assert.Empty(data.Waypoints.Rows);
            Assert.Empty(data.Routes.Rows);
        }
    }
}
