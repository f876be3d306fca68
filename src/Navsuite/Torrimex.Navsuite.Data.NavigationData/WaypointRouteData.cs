using System.Data;

namespace Torrimex.Navsuite.Data.NavigationData
{
    /// <summary>
    /// The navigation data: table Waypoints (Name, Latitude, Longitude in decimal degrees, south and west
    /// negative) and table Routes (Name, Waypoints: the names of its waypoints in order, comma separated).
    /// </summary>
    public class WaypointRouteData : DataSet
    {
        /// <summary>
        /// Creates the empty data set.
        /// </summary>
        public WaypointRouteData()
        {
            DataSetName = "WaypointRouteData";
            DataTable waypoints = Tables.Add("Waypoints");
            waypoints.PrimaryKey = new[] { waypoints.Columns.Add("Name", typeof(string)) };
            waypoints.Columns.Add("Latitude", typeof(double));
            waypoints.Columns.Add("Longitude", typeof(double));
            DataTable routes = Tables.Add("Routes");
            routes.PrimaryKey = new[] { routes.Columns.Add("Name", typeof(string)) };
            routes.Columns.Add("Waypoints", typeof(string));
        }

        /// <summary>
        /// The waypoints.
        /// </summary>
        public DataTable Waypoints
        {
            get { return Tables["Waypoints"]; }
        }

        /// <summary>
        /// The routes.
        /// </summary>
        public DataTable Routes
        {
            get { return Tables["Routes"]; }
        }
    }
}
