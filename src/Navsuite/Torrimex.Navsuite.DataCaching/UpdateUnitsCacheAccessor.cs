using System;
using System.Data;
using Torrimex.Navsuite.Data.GlobalData;

namespace Torrimex.Navsuite.DataCaching
{
    /// <summary>
    /// Selects the unit format a quantity is shown in, by the quantity's code and the units' name
    /// (e.g. "DistanceLarge", "Nautical Miles"); returns the column id (Int32) of that unit format.
    /// </summary>
    public class UpdateUnitsCacheAccessor : BaseCacheAccessor
    {
        private readonly string _parameterCode;
        private readonly string _unitsName;

        /// <param name="parameterCode">Code of the quantity.</param>
        /// <param name="unitsName">Name of the units to select.</param>
        public UpdateUnitsCacheAccessor(string parameterCode, string unitsName)
        {
            _parameterCode = parameterCode;
            _unitsName = unitsName;
            _RequiredDataSetName = typeof(UnitFormatData).FullName;
        }

        /// <summary>
        /// Marks the named unit format selected and the quantity's others not.
        /// </summary>
        /// <returns>The column id of the selected unit format.</returns>
        public override object AccessCache(DataSet dataSet)
        {
            DataRow[] rows = dataSet.Tables[UnitFormatData.TableName].Select("ParameterCode = '" + _parameterCode + "'");
            DataRow selected = Array.Find(rows, row => (string)row["UnitsName"] == _unitsName);
            if (selected == null)
            {
                throw new ArgumentException("No unit format " + _unitsName + " for " + _parameterCode);
            }
            foreach (DataRow row in rows)
            {
                row["Selected"] = row == selected;
            }
            return (int)selected["ColumnID"];
        }
    }
}
