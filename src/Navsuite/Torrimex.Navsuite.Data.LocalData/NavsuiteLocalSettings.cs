using System;
using System.Collections;
using System.Data;

namespace Torrimex.Navsuite.Data.LocalData
{
    /// <summary>
    /// The settings of this console: table LocalSettings of (SettingName, SettingValue) rows.
    /// </summary>
    public class NavsuiteLocalSettings : DataSet
    {
        private readonly LocalSettingsDataTable _localSettings = new LocalSettingsDataTable();

        /// <summary>
        /// Creates the empty data set.
        /// </summary>
        public NavsuiteLocalSettings()
        {
            DataSetName = "NavsuiteLocalSettings";
            Tables.Add(_localSettings);
        }

        /// <summary>
        /// The table of local settings.
        /// </summary>
        public LocalSettingsDataTable LocalSettings
        {
            get { return _localSettings; }
        }

        /// <summary>
        /// The table of local settings, keyed by name; enumerates its <see cref="LocalSettingsRow"/>s.
        /// </summary>
        public class LocalSettingsDataTable : DataTable, IEnumerable
        {
            /// <summary>
            /// Creates the table with its columns.
            /// </summary>
            public LocalSettingsDataTable() : base("LocalSettings")
            {
                PrimaryKey = new[] { Columns.Add("SettingName", typeof(string)) };
                Columns.Add("SettingValue", typeof(string));
            }

            /// <summary>
            /// The setting of a name, or null.
            /// </summary>
            public LocalSettingsRow FindBySettingName(string settingName)
            {
                return (LocalSettingsRow)Rows.Find(settingName);
            }

            /// <summary>
            /// A new row of this table, not yet added.
            /// </summary>
            public LocalSettingsRow NewLocalSettingsRow()
            {
                return (LocalSettingsRow)NewRow();
            }

            /// <summary>
            /// Adds a row to the table.
            /// </summary>
            public void AddLocalSettingsRow(LocalSettingsRow row)
            {
                Rows.Add(row);
            }

            /// <summary>
            /// Enumerates the rows.
            /// </summary>
            public IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            /// <inheritdoc/>
            protected override Type GetRowType()
            {
                return typeof(LocalSettingsRow);
            }

            /// <inheritdoc/>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new LocalSettingsRow(builder);
            }
        }

        /// <summary>
        /// One local setting.
        /// </summary>
        public class LocalSettingsRow : DataRow
        {
            internal LocalSettingsRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// Name of the setting.
            /// </summary>
            public string SettingName
            {
                get { return (string)this["SettingName"]; }
                set { this["SettingName"] = value; }
            }

            /// <summary>
            /// Value of the setting.
            /// </summary>
            public string SettingValue
            {
                get { return (string)this["SettingValue"]; }
                set { this["SettingValue"] = value; }
            }
        }
    }
}
