namespace Torrimex.Navsuite.Geo
{
    /// <summary>
    /// A distance, kept in meters, made from and read in the nautical and land units.
    /// </summary>
    public struct Distance
    {
        private const double MetersPerNauticalMile = 1852.0;
        private const double MetersPerStatuteMile = 1609.344;
        private const double MetersPerKilometer = 1000.0;
        private const double MetersPerFoot = 0.3048;
        private const double MetersPerYard = 0.9144;

        private readonly double _meters;

        private Distance(double meters)
        {
            _meters = meters;
        }

        /// <summary>
        /// No distance.
        /// </summary>
        public static Distance Zero
        {
            get { return new Distance(0); }
        }

        /// <summary>
        /// A distance in meters.
        /// </summary>
        public static Distance Meters(double v)
        {
            return new Distance(v);
        }

        /// <summary>
        /// A distance in kilometers.
        /// </summary>
        public static Distance KM(double v)
        {
            return new Distance(v * MetersPerKilometer);
        }

        /// <summary>
        /// A distance in nautical miles.
        /// </summary>
        public static Distance NM(double v)
        {
            return new Distance(v * MetersPerNauticalMile);
        }

        /// <summary>
        /// A distance in statute miles.
        /// </summary>
        public static Distance SM(double v)
        {
            return new Distance(v * MetersPerStatuteMile);
        }

        /// <summary>
        /// A distance in feet.
        /// </summary>
        public static Distance Feet(double v)
        {
            return new Distance(v * MetersPerFoot);
        }

        /// <summary>
        /// A distance in yards.
        /// </summary>
        public static Distance Yards(double v)
        {
            return new Distance(v * MetersPerYard);
        }

        /// <summary>
        /// The distance in meters.
        /// </summary>
        public double InMeters
        {
            get { return _meters; }
        }

        /// <summary>
        /// The distance in kilometers.
        /// </summary>
        public double InKM
        {
            get { return _meters / MetersPerKilometer; }
        }

        /// <summary>
        /// The distance in nautical miles.
        /// </summary>
        public double InNM
        {
            get { return _meters / MetersPerNauticalMile; }
        }

        /// <summary>
        /// The distance in statute miles.
        /// </summary>
        public double InSM
        {
            get { return _meters / MetersPerStatuteMile; }
        }

        /// <summary>
        /// The distance in feet.
        /// </summary>
        public double InFeet
        {
            get { return _meters / MetersPerFoot; }
        }

        /// <summary>
        /// The distance in yards.
        /// </summary>
        public double InYards
        {
            get { return _meters / MetersPerYard; }
        }
    }
}
