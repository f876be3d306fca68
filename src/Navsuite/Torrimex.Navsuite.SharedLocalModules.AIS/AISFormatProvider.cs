/*
 * Turns AIS targets and safety messages into display text for the lists and detail views. Format
 * checks the argument's type: for a target it first builds the range, bearing, CPA and TCPA
 * strings, then either joins them with tabs into a row or lays them out as labelled lines;
 * messages get time, sender and text the same way. Quantities go through NauticalFormatProvider so
 * they follow the current display units, and missing values show as the Unknown placeholder.
 */
using System;
using System.Globalization;
using Torrimex.Navsuite.Common.UnitConversion;
using Torrimex.Navsuite.Geo;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.SharedLocalModules.AIS
{
    /// <summary>
    /// Formats AIS targets (<see cref="AISRemoteShipInfo"/>) and safety messages (<see cref="AISSafetyMessage"/>)
    /// in the current display units: "aislong" gives the details, one item a line; "aisrow" the cells of
    /// the item's row in its list, separated by tabs (target: name, range, bearing, CPA, TCPA; message:
    /// time, sender, text).
    /// </summary>
    public class AISFormatProvider : IFormatProvider, ICustomFormatter
    {
        /// <summary>
        /// Shown in place of a NaN quantity or a negative TCPA.
        /// </summary>
        private const string Unknown = "--";

        /// <summary>
        /// Returns this formatter for custom formatting.
        /// </summary>
        public object GetFormat(Type formatType)
        {
            // Returning itself only for ICustomFormatter makes string.Format call Format for each
            // item; any other request gets null, so the default formatting applies.
            return formatType == typeof(ICustomFormatter) ? this : null;
        }

        /// <summary>
        /// Formats a target or a message as "aislong" or "aisrow"; other values as their own format.
        /// </summary>
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            AISRemoteShipInfo ship = arg as AISRemoteShipInfo;
            AISSafetyMessage message = arg as AISSafetyMessage;
            // Any format other than "aislong", null included, yields the row layout.
            bool details = format == "aislong";
            if (ship != null)
            {
                string range = Quantity("DistanceLarge", ship.Range, Distance.Meters(ship.Range), "0.00");
                string bearing = Quantity("Bearing", ship.Bearing, Angle.Deg(ship.Bearing), "000");
                string cpa = Quantity("DistanceLarge", ship.Cpa, Distance.Meters(ship.Cpa), "0.00");
                // Tcpa is in seconds and is shown in minutes, e.g. 150 s gives "2.5 min".
                string tcpa = ship.Tcpa >= 0 ? (ship.Tcpa / 60).ToString("0.0", LT.NumberFmt) + " " + LT.Get("min") : Unknown;
                if (!details)
                {
                    // Tabs separate the cells because AISHandler.Rows splits the joined string on
                    // tabs into the list's columns.
                    return string.Join("\t", ship.DisplayName, range, bearing, cpa, tcpa);
                }
                return Lines("Name", ship.Name, "MMSI", ship.Mmsi.ToString(), "Type", LT.Get(ship.ShipType.ToString()),
                    "Position", Position(ship.Latitude, ship.Longitude),
                    "COG", Quantity("Bearing", ship.CourseOverGround, Angle.Deg(ship.CourseOverGround), "000"),
                    "SOG", Quantity("Speed", ship.SpeedOverGround, Speed.MetersPerSecond(ship.SpeedOverGround), "0.0"),
                    "Range", range, "Bearing", bearing, "CPA", cpa, "TCPA", tcpa,
                    "Dangerous", LT.Get(ship.Dangerous ? "Yes" : "No"));
            }
            if (message != null)
            {
                string time = Time(message.Received);
                // In the details, the message text follows the labelled lines unlabelled; Lines
                // ends each line with a newline.
                return details
                    ? Lines("From", message.Sender + " (" + message.Mmsi + ")", "Received", time) + message.Text
                    : string.Join("\t", time, message.Sender, message.Text);
            }
            IFormattable formattable = arg as IFormattable;
            // Values that are not AIS items keep their own format, with LT.NumberFmt supplying the
            // number style.
            return formattable != null ? formattable.ToString(format, LT.NumberFmt) : Convert.ToString(arg, LT.NumberFmt);
        }

        private static string Quantity(string code, double value, object quantity, string number)
        {
            // Builds a format such as "{0:ns.Bearing.+u[000]}" for NauticalFormatProvider; a NaN
            // value returns Unknown before any conversion.
            return double.IsNaN(value) ? Unknown : string.Format(NauticalFormatProvider.Instance, "{0:ns." + code + ".+u[" + number + "]}", quantity);
        }

        private static string Lines(params string[] labelsAndValues)
        {
            string text = string.Empty;
            // Items come in pairs: the label at even indexes, translated, and its value at the
            // next index.
            for (int i = 0; i < labelsAndValues.Length; i += 2)
            {
                text += LT.Get(labelsAndValues[i]) + ": " + labelsAndValues[i + 1] + Environment.NewLine;
            }
            return text;
        }

        private static string Position(double latitude, double longitude)
        {
            // "Dec" shows decimal degrees to five places; any other unit shows degrees and decimal
            // minutes.
            if (NauticalFormatProvider.Instance.GetUnitInfo("Position").CurrentDisplayUnit == "Dec")
            {
                return latitude.ToString("0.00000", LT.NumberFmt) + " " + longitude.ToString("0.00000", LT.NumberFmt);
            }
            return DegMins(latitude, "00", "N", "S") + " " + DegMins(longitude, "000", "E", "W");
        }

        private static string DegMins(double value, string degreeFormat, string positive, string negative)
        {
            // Total minutes are rounded before the split so that 12.999999° (779.99994') becomes
            // 13°00.000' rather than 12°60.000'; the hemisphere letter comes from the sign.
            double minutes = Math.Round(Math.Abs(value) * 60, 3);
            return Math.Floor(minutes / 60).ToString(degreeFormat, CultureInfo.InvariantCulture) + "°"
                + (minutes % 60).ToString("00.000", LT.NumberFmt) + "'" + (value < 0 ? negative : positive);
        }

        private static string Time(DateTime utc)
        {
            // The received UTC time is shown in local time; the "12" unit selects a 12-hour clock
            // with AM/PM.
            bool twelveHour = NauticalFormatProvider.Instance.GetUnitInfo("TimeLocal").CurrentDisplayUnit == "12";
            return utc.ToLocalTime().ToString(twelveHour ? "h:mm:ss tt" : "HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
