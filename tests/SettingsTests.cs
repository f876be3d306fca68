/*
 * Checks what survives a data cache restart: the local language and decimal separator, and an
 * entertainment settings update that writes only the rows it is given. Both the constructor and
 * Dispose reset the stored data. Dispose also drops the LocalSetupProperties singleton and sets
 * the static decimal separator back to a point, since both outlive a test.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using Torrimex.Navsuite.Applications.Dialog.SetUp;
using Torrimex.Navsuite.Applications.Dialog.SetUp.DataCacheAccessors;
using Torrimex.Navsuite.Data.GlobalData;
using Torrimex.Navsuite.DataCaching;
using Torrimex.Navsuite.SetupProperties;
using Torrimex.Toolkit.LanguageTranslation;
using Xunit;

namespace Torrimex.Navsuite.Applications.Dialog.Tests
{
    public class SettingsTests : IDisposable
    {
        public SettingsTests()
        {
            TestSupport.ResetData();
        }

        public void Dispose()
        {
            TestSupport.ResetData();
            ResetLocalSetupProperties();
            LT.DecimalSeparator = ".";
        }

        private static void ResetLocalSetupProperties()
        {
            // Sets the private static _Instance to null by reflection, so that the next Instance
            // access builds the object anew.
            typeof(LocalSetupProperties).GetField("_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        [Fact]
        public void LocalLanguageAndDecimalSeparatorAreReadBackAfterARestart()
        {
            ResetLocalSetupProperties();
            LocalSetupProperties.Instance.SystemLanguage = "Deutsch";
            LocalSetupProperties.Instance.SystemDecimalSeparator = ",";
            TestSupport.RestartDataCache();
            ResetLocalSetupProperties();

            // After the restart the separator stays a point until LocalSetupProperties.Instance is
            // built, which applies the stored comma. The number format then shows it: 1.5 formats
            // as 1,50.
            Assert.Equal(".", LT.DecimalSeparator);
            Assert.Equal("Deutsch", LocalSetupProperties.Instance.SystemLanguage);
            Assert.Equal(",", LT.DecimalSeparator);
            Assert.Equal("1,50", 1.5.ToString("0.00", LT.NumberFmt));
        }

        [Fact]
        public void EntertainmentSettingsChangeOnlyTheRowsGiven()
        {
            // The copy keeps the values from before the update for the comparison below.
            DataTable before = ((EntertainmentSettingsData)DataCache.Instance.GetDataSet(typeof(EntertainmentSettingsData))).Settings.Copy();

            // Null and -1 arguments are expected to leave their rows unchanged, so that only the
            // path, the bitrate of 192 and the volume of 70 differ afterwards.
            DataCache.Instance.AccessDataCache(new UpdateEntertainmentSettings(null, "Music/Library", -1, 192, -1, -1, 70, -1));
            TestSupport.RestartDataCache();

            var after = (EntertainmentSettingsData)DataCache.Instance.GetDataSet(typeof(EntertainmentSettingsData));
            var changed = after.Settings.Rows.Cast<EntertainmentSettingsData.SettingsRow>()
                .Where(row => (string)before.Rows.Find(row.SettingName)["SettingValue"] != row.SettingValue)
                .ToDictionary(row => row.SettingName, row => row.SettingValue);
            Assert.Equal(before.Rows.Count, after.Settings.Rows.Count);
            Assert.Equal(3, changed.Count);
            Assert.Equal("Music/Library", changed["HDMusicPath"]);
            Assert.Equal("192", changed["RecordCDBitrate"]);
            Assert.Equal("70", changed["DVDVolume"]);
        }
    }
}
