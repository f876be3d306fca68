namespace Torrimex.Navsuite.Geo
{
    /// <summary>
    /// A speed, kept in meters per second, made from and read in knots, km/h and mph.
    /// </summary>
    public struct Speed
    {
        private const double MetersPerSecondPerKnot = 1852.0 / 3600.0;
        private const double MetersPerSecondPerKPH = 1000.0 / 3600.0;
        private const double MetersPerSecondPerMPH = 1609.344 / 3600.0;

        private readonly double _metersPerSecond;

        private Speed(double metersPerSecond)
        {
            _metersPerSecond = metersPerSecond;
        }

        /// <summary>
        /// Standing still.
        /// </summary>
        public static Speed Zero
        {
            get { return new Speed(0); }
        }

        /// <summary>
        /// A speed in meters per second.
        /// </summary>
        public static Speed MetersPerSecond(double v)
        {
            return new Speed(v);
        }

        /// <summary>
        /// A speed in knots.
        /// </summary>
        public static Speed Knots(double v)
        {
            return new Speed(v * MetersPerSecondPerKnot);
        }

        /// <summary>
        /// A speed in kilometers per hour.
        /// </summary>
        public static Speed KPH(double v)
        {
            return new Speed(v * MetersPerSecondPerKPH);
        }

        /// <summary>
        /// A speed in statute miles per hour.
        /// </summary>
        public static Speed MilesPerHour(double v)
        {
            return new Speed(v * MetersPerSecondPerMPH);
        }

        /// <summary>
        /// The speed in meters per second.
        /// </summary>
        public double InMetersPerSecond
        {
            get { return _metersPerSecond; }
        }

        /// <summary>
        /// The speed in knots.
        /// </summary>
        public double InKnots
        {
            get { return _metersPerSecond / MetersPerSecondPerKnot; }
        }

        /// <summary>
        /// The speed in kilometers per hour.
        /// </summary>
        public double InKPH
        {
            get { return _metersPerSecond / MetersPerSecondPerKPH; }
        }

        /// <summary>
        /// The speed in statute miles per hour.
        /// </summary>
        public double InMilePerHour
        {
            get { return _metersPerSecond / MetersPerSecondPerMPH; }
        }
    }
}
