using System.Data;

namespace Torrimex.Navsuite.Data.GlobalData
{
    /// <summary>
    /// The global setup properties: table Settings of (SettingName, SettingValue) pairs, values written
    /// in the invariant culture.
    /// </summary>
    public class GlobalSettingsData : DataSet
    {
        /// <summary>
        /// Name of the table of settings.
        /// </summary>
        public const string TableName = "Settings";

        /// <summary>
        /// Creates the empty data set.
        /// </summary>
        public GlobalSettingsData()
        {
            DataSetName = "GlobalSettingsData";
            DataTable table = Tables.Add(TableName);
            table.PrimaryKey = new[] { table.Columns.Add("SettingName", typeof(string)) };
            table.Columns.Add("SettingValue", typeof(string));
        }
    }
}
