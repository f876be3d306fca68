using System;
using System.Data;

namespace Torrimex.Navsuite.Data.GlobalData
{
    /// <summary>
    /// The entertainment settings: table Settings of (SettingName, SettingValue) rows.
    /// </summary>
    public class EntertainmentSettingsData : DataSet
    {
        private readonly SettingsDataTable _settings = new SettingsDataTable();

        /// <summary>
        /// Creates the empty data set.
        /// </summary>
        public EntertainmentSettingsData()
        {
            DataSetName = "EntertainmentSettingsData";
            Tables.Add(_settings);
        }

        /// <summary>
        /// The table of settings.
        /// </summary>
        public SettingsDataTable Settings
        {
            get { return _settings; }
        }

        /// <summary>
        /// The table of settings, whose rows are <see cref="SettingsRow"/>s.
        /// </summary>
        public class SettingsDataTable : DataTable
        {
            /// <summary>
            /// Creates the table with its columns.
            /// </summary>
            public SettingsDataTable() : base("Settings")
            {
                PrimaryKey = new[] { Columns.Add("SettingName", typeof(string)) };
                Columns.Add("SettingValue", typeof(string));
            }

            /// <inheritdoc/>
            protected override Type GetRowType()
            {
                return typeof(SettingsRow);
            }

            /// <inheritdoc/>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new SettingsRow(builder);
            }
        }

        /// <summary>
        /// One entertainment setting.
        /// </summary>
        public class SettingsRow : DataRow
        {
            internal SettingsRow(DataRowBuilder builder) : base(builder)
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
