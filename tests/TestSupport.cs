using System.IO;
using System.Reflection;
using Torrimex.Navsuite.DataCaching;

namespace Torrimex.Navsuite.Applications.Dialog.Tests
{
    /// <summary>
    /// Helpers shared by the tests.
    /// </summary>
    internal static class TestSupport
    {
        /// <summary>
        /// Drops the data cache so that the next use reads the data sets again from the data folder.
        /// </summary>
        public static void RestartDataCache()
        {
            typeof(DataCache).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>
        /// Deletes what the tests saved in the data folder and restarts the data cache on the defaults.
        /// </summary>
        public static void ClearDataFolder()
        {
            string folder = DataCache.Instance.DataFolder;
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            RestartDataCache();
        }
    }
}
