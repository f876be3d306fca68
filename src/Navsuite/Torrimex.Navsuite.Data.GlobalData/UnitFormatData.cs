using System.Data;

namespace Torrimex.Navsuite.Data.GlobalData
{
    /// <summary>
    /// The unit formats: for each quantity (ParameterCode, e.g. "DistanceLarge") the units it can be
    /// shown in (UnitsName as the setup names it, DisplayUnit, Unit), each with its column id, and which
    /// one is selected.
    /// </summary>
    public class UnitFormatData : DataSet
    {
        /// <summary>
        /// Name of the table of unit formats.
        /// </summary>
        public const string TableName = "UnitFormat";

        /// <summary>
        /// Creates the empty data set.
        /// </summary>
        public UnitFormatData()
        {
            DataSetName = "UnitFormatData";
            DataTable table = Tables.Add(TableName);
            table.Columns.Add("ColumnID", typeof(int));
            table.Columns.Add("ParameterCode", typeof(string));
            table.Columns.Add("UnitsName", typeof(string));
            table.Columns.Add("DisplayUnit", typeof(string));
            table.Columns.Add("Unit", typeof(string));
            table.Columns.Add("Selected", typeof(bool));
        }
    }
}
