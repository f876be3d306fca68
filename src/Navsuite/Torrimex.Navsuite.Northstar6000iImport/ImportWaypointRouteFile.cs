using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Torrimex.Navsuite.Data.NavigationData;
using Torrimex.Navsuite.DataCaching;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Northstar6000iImport
{
    /// <summary>
    /// Imports the routes and waypoints a 6000i exported to a removable drive into the navigation data
    /// (<see cref="WaypointRouteData"/>). A 6000i route/waypoint file is a text file (*.txt) in the drive's
    /// root folder whose first line is "NORTHSTAR 6000i ROUTES AND WAYPOINTS"; each further line is
    /// "WPT,name,latitude,longitude" (decimal degrees, south and west negative) or
    /// "RTE,name,waypoint,waypoint,..." (waypoints of the file or of the navigation data).
    /// A waypoint or route of a name already held is replaced.
    /// </summary>
    public static class ImportWaypointRouteFile
    {
        /// <summary>
        /// Must equal the file's first line exactly: case, spacing and trailing blanks count. An
        /// empty file gives a null first line and is never taken.
        /// </summary>
        private const string Header = "NORTHSTAR 6000i ROUTES AND WAYPOINTS";

        /// <summary>
        /// The 6000i route/waypoint files in the root folders of the drives.
        /// </summary>
        /// <param name="disks">The root folders of the removable drives.</param>
        public static IList FindValid6000iRouteWaypointFiles(IList disks)
        {
            ArrayList files = new ArrayList();
            foreach (string disk in disks)
            {
                // Only the top folder of each drive is searched. Every file found is opened to
                // read its first line.
                foreach (string file in Directory.GetFiles(disk, "*.txt"))
                {
                    using (StreamReader reader = new StreamReader(file))
                    {
                        if (reader.ReadLine() == Header)
                        {
                            files.Add(file);
                        }
                    }
                }
            }
            return files;
        }

        /// <summary>
        /// Imports one 6000i route/waypoint file into the navigation data and reports, a line each, what
        /// it imported and the lines it could not read.
        /// </summary>
        public static void ImportFile(string file, StringBuilder report)
        {
            // The whole file is read before the cache is entered. The accessor writes its findings
            // to the report itself.
            DataCache.Instance.AccessDataCache(new ImportAccessor(File.ReadAllLines(file), Path.GetFileName(file), report));
        }

        /// <summary>
        /// Writes the file's waypoints and routes into the navigation data set.
        /// </summary>
        private class ImportAccessor : BaseCacheAccessor
        {
            private readonly string[] _lines;
            private readonly string _fileName;
            private readonly StringBuilder _report;

            public ImportAccessor(string[] lines, string fileName, StringBuilder report)
            {
                _lines = lines;
                _fileName = fileName;
                _report = report;
                _RequiredDataSetName = typeof(WaypointRouteData).FullName;
            }

            public override object AccessCache(DataSet dataSet)
            {
                WaypointRouteData data = (WaypointRouteData)dataSet;
                int waypoints = 0;
                int routes = 0;
                // The waypoints first, so that a route may name the file's waypoints wherever they stand.
                foreach (bool waypointLines in new[] { true, false })
                for (int i = 1; i < _lines.Length; i++)
                {
                    string[] fields = _lines[i].Split(',').Select(f => f.Trim()).ToArray();
                    // A blank or all-space line splits to one empty field and is skipped without a
                    // report. The first pass keeps only WPT lines and the second everything else,
                    // so an unknown line is reported once.
                    if ((fields.Length == 1 && fields[0].Length == 0) || (fields[0] == "WPT") != waypointLines)
                    {
                        continue;
                    }
                    string error = fields[0] == "WPT" ? AddWaypoint(data, fields, ref waypoints)
                        : fields[0] == "RTE" ? AddRoute(data, fields, ref routes)
                        : LT.Get("not a waypoint or route");
                    if (error != null)
                    {
                        _report.AppendLine(string.Format(LT.Get("{0}, line {1}: {2}"), _fileName, i + 1, error));
                    }
                }
                _report.AppendLine(string.Format(LT.Get("{0}: {1} waypoints and {2} routes imported"), _fileName, waypoints, routes));
                return null;
            }

            private static string AddWaypoint(WaypointRouteData data, string[] fields, ref int count)
            {
                double latitude;
                double longitude;
                // Exactly four fields are needed, so a trailing comma fails. Latitude may be -90
                // to 90 and longitude -180 to 180, both inclusive.
                if (fields.Length != 4 || fields[1].Length == 0
                    || !double.TryParse(fields[2], NumberStyles.Float, CultureInfo.InvariantCulture, out latitude) || Math.Abs(latitude) > 90
                    || !double.TryParse(fields[3], NumberStyles.Float, CultureInfo.InvariantCulture, out longitude) || Math.Abs(longitude) > 180)
                {
                    return LT.Get("a waypoint needs a name, a latitude and a longitude");
                }
                Put(data.Waypoints, fields[1], latitude, longitude);
                count++;
                return null;
            }

            private static string AddRoute(WaypointRouteData data, string[] fields, ref int count)
            {
                // Four fields are the least: "RTE,R1,A,B" is a name and two waypoints.
                if (fields.Length < 4 || fields[1].Length == 0)
                {
                    return LT.Get("a route needs a name and at least two waypoints");
                }
                // Every named waypoint must already be held, either from this file's first pass or
                // from earlier data. Only the first missing one is reported, and the route is not
                // added.
                string missing = fields.Skip(2).FirstOrDefault(name => data.Waypoints.Rows.Find(name) == null);
                if (missing != null)
                {
                    return string.Format(LT.Get("no waypoint {0}"), missing);
                }
                // The route's waypoints are kept as one comma-joined string of the trimmed names,
                // e.g. "A,B,C".
                Put(data.Routes, fields[1], string.Join(",", fields.Skip(2)));
                count++;
                return null;
            }

            private static void Put(DataTable table, params object[] values)
            {
                // Rows.Find needs a primary key on the table, or it throws. values[0] must be that
                // key, and values must follow the table's column order.
                DataRow row = table.Rows.Find(values[0]);
                if (row == null)
                {
                    table.Rows.Add(values);
                }
                else
                {
                    // Setting ItemArray overwrites every column, so a repeated name replaces the
                    // whole row.
                    row.ItemArray = values;
                }
            }
        }
    }
}
