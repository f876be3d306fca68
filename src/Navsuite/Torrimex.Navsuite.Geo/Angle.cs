using System;

namespace Torrimex.Navsuite.Geo
{
    /// <summary>
    /// An angle, kept in radians, made from and read in degrees and radians.
    /// </summary>
    public struct Angle
    {
        private readonly double _radians;

        private Angle(double radians)
        {
            _radians = radians;
        }

        /// <summary>
        /// No angle.
        /// </summary>
        public static Angle Zero
        {
            get { return new Angle(0); }
        }

        /// <summary>
        /// An angle in degrees.
        /// </summary>
        public static Angle Deg(double v)
        {
            return new Angle(v * Math.PI / 180.0);
        }

        /// <summary>
        /// An angle in radians.
        /// </summary>
        public static Angle Rad(double v)
        {
            return new Angle(v);
        }

        /// <summary>
        /// The angle in degrees.
        /// </summary>
        public double InDeg
        {
            get { return _radians * 180.0 / Math.PI; }
        }

        /// <summary>
        /// The angle in radians.
        /// </summary>
        public double InRad
        {
            get { return _radians; }
        }
    }
}
