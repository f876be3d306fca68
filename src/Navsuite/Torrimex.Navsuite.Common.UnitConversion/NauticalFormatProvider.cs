using System;
using System.Data;
using System.Globalization;
using Torrimex.Navsuite.Data.GlobalData;
using Torrimex.Navsuite.DataCaching;
using Torrimex.Navsuite.Geo;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Common.UnitConversion
{
    /// <summary>
    /// Formats nautical quantities in the display units chosen in the unit formats
    /// (<see cref="UnitFormatData"/>), and tells the current unit of each quantity.
    /// A format "ns.&lt;Code&gt;.-u[&lt;number format&gt;]" shows an SI value (meters, meters per second,
    /// radians, or a Distance, Depth, Speed or Angle) in the current display unit of the quantity Code;
    /// "+u" instead of "-u" appends the unit's name.
    /// </summary>
    public class NauticalFormatProvider : IFormatProvider, ICustomFormatter
    {
        private static readonly NauticalFormatProvider _instance = new NauticalFormatProvider();

        private NauticalFormatProvider()
        {
        }

        /// <summary>
        /// The format provider of this process.
        /// </summary>
        public static NauticalFormatProvider Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The current unit of a quantity ("DistanceLarge", "Speed", "TimeLocal", ...), read from the
        /// unit formats each time it is asked.
        /// </summary>
        public IUnitConversionInformation GetUnitInfo(string code)
        {
            return new UnitConversionInformation(code);
        }

        /// <summary>
        /// Returns this formatter for custom formatting.
        /// </summary>
        public object GetFormat(Type formatType)
        {
            return formatType == typeof(ICustomFormatter) ? this : null;
        }

        /// <summary>
        /// Formats a value: "ns." formats in the current display unit, others as the value's own format.
        /// </summary>
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (format == null || !format.StartsWith("ns."))
            {
                IFormattable formattable = arg as IFormattable;
                return formattable != null ? formattable.ToString(format, LT.NumberFmt) : Convert.ToString(arg, LT.NumberFmt);
            }
            string[] parts = format.Split(new[] { '.' }, 3);
            string unitPart = parts[2];
            int open = unitPart.IndexOf('[');
            string numberFormat = open < 0 ? null : unitPart.Substring(open + 1, unitPart.LastIndexOf(']') - open - 1);
            string displayUnit = GetUnitInfo(parts[1]).CurrentDisplayUnit;
            string text = FromSI(displayUnit, ToSI(arg)).ToString(numberFormat, LT.NumberFmt);
            return unitPart.StartsWith("+u") ? text + " " + LT.Get(displayUnit) : text;
        }

        private static double ToSI(object arg)
        {
            if (arg is Distance) return ((Distance)arg).InMeters;
            if (arg is Depth) return ((Depth)arg).InMeters;
            if (arg is Speed) return ((Speed)arg).InMetersPerSecond;
            if (arg is Angle) return ((Angle)arg).InRad;
            return Convert.ToDouble(arg, CultureInfo.InvariantCulture);
        }

        private static double FromSI(string displayUnit, double value)
        {
            switch (displayUnit)
            {
                case "Kilometers": return Distance.Meters(value).InKM;
                case "NauticalMiles": return Distance.Meters(value).InNM;
                case "Miles": return Distance.Meters(value).InSM;
                case "Feet": return Distance.Meters(value).InFeet;
                case "Yards": return Distance.Meters(value).InYards;
                case "Fathoms": return Depth.Meters(value).InFathoms;
                case "Knots": return Speed.MetersPerSecond(value).InKnots;
                case "KPH": return Speed.MetersPerSecond(value).InKPH;
                case "MPH": return Speed.MetersPerSecond(value).InMilePerHour;
                case "Deg": return Angle.Rad(value).InDeg;
                default: return value;
            }
        }

        /// <summary>
        /// The selected unit format of one quantity.
        /// </summary>
        private class UnitConversionInformation : IUnitConversionInformation
        {
            private readonly string _code;

            public UnitConversionInformation(string code)
            {
                _code = code;
            }

            public string CurrentDisplayUnit
            {
                get { return GetSelected("DisplayUnit"); }
            }

            public string CurrentUnit
            {
                get { return GetSelected("Unit"); }
            }

            private string GetSelected(string column)
            {
                DataSet unitFormats = DataCache.Instance.GetDataSet(typeof(UnitFormatData));
                lock (unitFormats)
                {
                    DataRow[] rows = unitFormats.Tables[UnitFormatData.TableName].Select("ParameterCode = '" + _code + "' AND Selected = true");
                    return rows.Length > 0 ? rows[0][column].ToString() : string.Empty;
                }
            }
        }
    }
}
