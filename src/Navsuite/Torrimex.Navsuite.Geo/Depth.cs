namespace Torrimex.Navsuite.Geo
{
    /// <summary>
    /// A depth, kept in meters, made from and read in meters, feet and fathoms.
    /// </summary>
    public struct Depth
    {
        private const double MetersPerFoot = 0.3048;
        private const double MetersPerFathom = 1.8288;

        private readonly double _meters;

        private Depth(double meters)
        {
            _meters = meters;
        }

        /// <summary>
        /// No depth.
        /// </summary>
        public static Depth Zero
        {
            get { return new Depth(0); }
        }

        /// <summary>
        /// A depth in meters.
        /// </summary>
        public static Depth Meters(double v)
        {
            return new Depth(v);
        }

        /// <summary>
        /// A depth in feet.
        /// </summary>
        public static Depth Feet(double v)
        {
            return new Depth(v * MetersPerFoot);
        }

        /// <summary>
        /// A depth in fathoms.
        /// </summary>
        public static Depth Fathoms(double v)
        {
            return new Depth(v * MetersPerFathom);
        }

        /// <summary>
        /// The depth in meters.
        /// </summary>
        public double InMeters
        {
            get { return _meters; }
        }

        /// <summary>
        /// The depth in feet.
        /// </summary>
        public double InFeet
        {
            get { return _meters / MetersPerFoot; }
        }

        /// <summary>
        /// The depth in fathoms.
        /// </summary>
        public double InFathoms
        {
            get { return _meters / MetersPerFathom; }
        }
    }
}
