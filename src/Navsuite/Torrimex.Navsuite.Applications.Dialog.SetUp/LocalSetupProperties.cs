/*
 * Keeps one shared copy of the local setup values (installation restrictions, keyboard beeps,
 * language, decimal separator and sticky menu) and writes every change through to the cached local
 * settings data set. The first read of Instance builds the object, which fetches the
 * NavsuiteLocalSettings data set from DataCache and copies each row with a known name into its
 * backing field; rows with other names are ignored. Each setter sends the new value as a string to
 * DataCache through an update command, then stores it in its field. Fields keep their initial
 * values until a matching row is loaded.
 */
using System;
using Torrimex.Navsuite.Data;
using Torrimex.Navsuite.Data.LocalData;
using Torrimex.Navsuite.DataCaching;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Applications.Dialog.SetUp
{
    public class LocalSetupProperties
    {
        /// <summary>
        /// Created on the first Instance read and kept from then on; nothing in this class replaces
        /// or reloads it.
        /// </summary>
        private static LocalSetupProperties _Instance;
        private NavsuiteLocalSettings _NavsuiteLocalSettings;

        public static LocalSetupProperties Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new LocalSetupProperties();
                }
                return _Instance;
            }
        }

        #region Store local Installation settings

        /// <summary>
        /// The four installation flags start false and change at load time only if a row with the
        /// matching name exists.
        /// </summary>
        private bool _InstallationRestrictWaypoints;
        private bool _InstallationRestrictRadarRange;
        private bool _InstallationRestrictDisplayAlarm;
        private bool _InstallationRestrictPCAlarm;
        

        #endregion

        #region Store local System settings

        private bool _SystemKeyboardBeeps = true;
        private string _SystemLanguage = "English-US";

        #endregion

        #region Store local Menu settings

        private bool _StickyMenu = true;

        #endregion

        #region Public methods
        /// <summary>
        /// Private, so Instance is the only way to get the object. Any failure here is swallowed,
        /// and the fields are left as far as loading got. Examples are the data set being missing
        /// from the cache (a null result makes the lock in LoadSettingsDataProperties throw) or a
        /// row value that Convert.ToBoolean cannot parse. Rows already copied keep their loaded
        /// values, and the rest keep their defaults.
        /// </summary>
        private LocalSetupProperties()
        {
            try
            {
                _NavsuiteLocalSettings = DataCache.Instance.GetDataSet(typeof(NavsuiteLocalSettings)) as NavsuiteLocalSettings;
                LoadSettingsDataProperties();
            }
            catch
            {
            }
        }

        #region Installation
            /// <summary>
            /// Gets and sets the navigation alarm limit restriction. This
            /// specifies whether the range of the limit of the navigation alarm should
            /// be restricted within parameters specified in ISDIT documentation
            /// </summary>
            public bool InstallationRestrictWaypoints
            {
                get { return _InstallationRestrictWaypoints; }
                set
                {
                    // The store is updated before the field. UpdateSettingsData swallows errors,
                    // so the field changes even when the store does not. true is stored as "True",
                    // which Convert.ToBoolean reads back on the next load.
                    UpdateSettingsData("InstallationRestrictWaypoints",value);
                    _InstallationRestrictWaypoints = value;
                }
            }

            /// <summary>
            /// Gets and sets the radar range signal restriction. This specifies
            /// whether the range of the radar should be restricted within parameters
            /// specified in ISDIT documentation
            /// </summary>
            public bool InstallationRestrictRadarRange
            {
                get { return _InstallationRestrictRadarRange; }
                set
                {
                    UpdateSettingsData("InstallationRestrictRadarRange", value);
                    _InstallationRestrictRadarRange = value;
                }
            }

            public bool InstallationRestrictDisplayAlarm
            {
                get { return _InstallationRestrictDisplayAlarm; }
                set
                {
                    UpdateSettingsData("InstallationRestrictDisplayAlarm", value);
                    _InstallationRestrictDisplayAlarm = value;
                }
            }

            public bool InstallationRestrictPCAlarm
            {
                get { return _InstallationRestrictPCAlarm; }
                set
                {
                    UpdateSettingsData("InstallationRestrictPCAlarm", value);
                    _InstallationRestrictPCAlarm = value;
                }
            }
            
        #endregion

        #region System
            /// <summary>
            /// Gets and sets the Keyboard beep
            /// </summary>
            public bool SystemKeyboardBeeps
            {
                get { return _SystemKeyboardBeeps; }

                set
                {
                    UpdateSettingsData("SystemKeyboardBeeps", value);
                    _SystemKeyboardBeeps = value;
                }
            }
            /// <summary>
            /// Gets and sets the language
            /// </summary>
            public string SystemLanguage
            {
                get { return _SystemLanguage; }
                set
                {
                    // A null language makes ToString throw inside UpdateSettingsData. That is
                    // swallowed, so the store keeps its old value while the field becomes null.
                    UpdateSettingsData("SystemLanguage", value);
                    _SystemLanguage = value;
                }
            }
            /// <summary>
            /// Gets and sets the Sticky Menu
            /// </summary>
            public bool StickyMenu
            {
                get { return _StickyMenu; }
                set
                {
                    UpdateSettingsData("StickyMenu", value);
                    _StickyMenu = value;
                }
            }



            /// <summary>
            /// Write-only: the value goes to the settings store and is not held in this object. It
            /// reaches LT.DecimalSeparator only through LoadSettingsDataProperties, which runs once
            /// when the instance is built.
            /// </summary>
            public string SystemDecimalSeparator
            {
                set
                {
                    UpdateSettingsData("SystemDecimalSeparator", value);
                }
            }
        #endregion

            # region Update and Load Properties
            /// <summary>
            /// Adds a particular settings value into the navsuite local settings
            /// database/file.
            /// </summary>
            /// <param name="settingName">The string name of the setting.</param>
            /// <param name="settingValue">The object value of the setting.</param>
            private void UpdateSettingsData(string settingName, object settingValue)
            {
                try
                {
                    // The name and the string form of the value are wrapped in an
                    // UpdateNavsuiteLocalSettings command. Any exception, including ToString on a
                    // null value, is discarded, so callers cannot tell whether the store changed.
                    DataCache.Instance.AccessDataCache(
                        new UpdateNavsuiteLocalSettings(settingName, settingValue.ToString()));
                }
                catch
                {
                    //do nothing...
                }
            }

            private void LoadSettingsDataProperties()
            {
                // Holds the data set's lock while walking its LocalSettings rows. If the data set
                // is null, the lock statement itself throws, and the constructor absorbs that.
                lock (_NavsuiteLocalSettings)
                {
                    foreach (NavsuiteLocalSettings.LocalSettingsRow localSetting in _NavsuiteLocalSettings.LocalSettings)
                    {
                        // Names are matched exactly and case-sensitively, and if two rows share a
                        // name the later one wins. Example: the row ("StickyMenu", "False") sets
                        // _StickyMenu to false. A value such as "yes" makes Convert.ToBoolean
                        // throw FormatException, which ends the loop.
                        switch (localSetting.SettingName)
                        {
                            case "InstallationRestrictWaypoints":
                                _InstallationRestrictWaypoints = Convert.ToBoolean(localSetting.SettingValue);
                                break;
                            case "InstallationRestrictRadarRange":
                                _InstallationRestrictRadarRange = Convert.ToBoolean(localSetting.SettingValue);
                                break;
                            case "InstallationRestrictDisplayAlarm":
                                _InstallationRestrictDisplayAlarm = Convert.ToBoolean(localSetting.SettingValue);
                                break;
                            case "InstallationRestrictPCAlarm":
                                _InstallationRestrictPCAlarm = Convert.ToBoolean(localSetting.SettingValue);
                                break;
                            case "SystemKeyboardBeeps":
                                _SystemKeyboardBeeps = Convert.ToBoolean(localSetting.SettingValue);
                                break;
                            case "SystemLanguage":
                                _SystemLanguage = localSetting.SettingValue;
                                break;
                            case "SystemDecimalSeparator":
                                // The separator is pushed straight into the translation toolkit
                                // instead of being kept in a field.
                                LT.DecimalSeparator = localSetting.SettingValue;
                                break;
                            case "StickyMenu":
                                _StickyMenu = Convert.ToBoolean(localSetting.SettingValue);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            # endregion
        #endregion

    }
}
