using Torrimex.Navsuite.Applications.Dialog.SetUp;
using Torrimex.Navsuite.Data.LocalData;
using Torrimex.Navsuite.DataCaching;

namespace Torrimex.Navsuite.SetupProperties
{
    /// <summary>
    /// The user's GUI settings of this console (e.g. "TopMenu": "1" on, "0" off), kept among the local
    /// settings (<see cref="NavsuiteLocalSettings"/>) under their names.
    /// </summary>
    public class GUIUserSettingsController
    {
        private static readonly GUIUserSettingsController _instance = new GUIUserSettingsController();

        private GUIUserSettingsController()
        {
        }

        /// <summary>
        /// The GUI settings of this process.
        /// </summary>
        public static GUIUserSettingsController Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Stores a setting.
        /// </summary>
        public void SaveSetting(string name, string value)
        {
            DataCache.Instance.AccessDataCache(new UpdateNavsuiteLocalSettings(name, value));
        }

        /// <summary>
        /// Whether a setting is on ("1" or "True"); null where it was never stored.
        /// </summary>
        public bool? SettingIsOn(string name)
        {
            NavsuiteLocalSettings settings = (NavsuiteLocalSettings)DataCache.Instance.GetDataSet(typeof(NavsuiteLocalSettings));
            lock (settings)
            {
                NavsuiteLocalSettings.LocalSettingsRow row = settings.LocalSettings.FindBySettingName(name);
                if (row == null)
                {
                    return null;
                }
                return row.SettingValue == "1" || string.Equals(row.SettingValue, bool.TrueString, System.StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
