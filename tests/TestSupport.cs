using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Torrimex.Navsuite.DataCaching;

namespace Torrimex.Navsuite.Applications.Dialog.Tests
{
    /// <summary>
    /// Helpers of the tests: a fresh data folder, a restarted data cache, controls found by type.
    /// </summary>
    internal static class TestSupport
    {
        /// <summary>
        /// Throws away the data cache of this process, as a restart of the program would.
        /// </summary>
        public static void RestartDataCache()
        {
            typeof(DataCache).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>
        /// Deletes what the tests saved and restarts the data cache: the shipped defaults are read again.
        /// </summary>
        public static void ResetData()
        {
            string folder = DataCache.Instance.DataFolder;
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            RestartDataCache();
        }

        public static T[] Find<T>(Control parent) where T : Control
        {
            return parent.Controls.Cast<Control>().SelectMany(c => (c is T ? new[] { (T)c } : new T[0]).Concat(Find<T>(c))).ToArray();
        }
    }
}
