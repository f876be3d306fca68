using System;

namespace Torrimex.Navsuite.SharedLocalModules.AIS
{
    /// <summary>
    /// One AIS target: what its reports said, and what the AIS handler works out from them and from the
    /// own vessel (range, bearing, CPA, TCPA, danger). Formatted by <see cref="AISFormatProvider"/>.
    /// </summary>
    public class AISRemoteShipInfo
    {
        /// <param name="mmsi">The target's MMSI.</param>
        public AISRemoteShipInfo(uint mmsi)
        {
            Mmsi = mmsi;
            Range = Bearing = Cpa = Tcpa = double.NaN;
        }

        /// <summary>The target's MMSI.</summary>
        public uint Mmsi { get; private set; }

        /// <summary>The vessel's name (empty when not yet received).</summary>
        public string Name { get; internal set; }

        /// <summary>The vessel category.</summary>
        public AISShipType ShipType { get; internal set; }

        /// <summary>Latitude, degrees north.</summary>
        public double Latitude { get; internal set; }

        /// <summary>Longitude, degrees east.</summary>
        public double Longitude { get; internal set; }

        /// <summary>Course over ground, degrees true.</summary>
        public double CourseOverGround { get; internal set; }

        /// <summary>Speed over ground, meters per second.</summary>
        public double SpeedOverGround { get; internal set; }

        /// <summary>When the last report came (UTC).</summary>
        public DateTime LastSeen { get; internal set; }

        /// <summary>Distance from the own vessel, meters (NaN while the own vessel's position is unknown).</summary>
        public double Range { get; internal set; }

        /// <summary>Bearing from the own vessel, degrees true (NaN while unknown).</summary>
        public double Bearing { get; internal set; }

        /// <summary>Closest point of approach, meters: the range now when the target is moving away (NaN while unknown).</summary>
        public double Cpa { get; internal set; }

        /// <summary>Time to the closest point of approach, seconds: negative when it is past (NaN while unknown).</summary>
        public double Tcpa { get; internal set; }

        /// <summary>The target will pass within the CPA limit within the TCPA limit.</summary>
        public bool Dangerous { get; internal set; }

        /// <summary>
        /// The name, or the MMSI while no name was received.
        /// </summary>
        public string DisplayName
        {
            get { return string.IsNullOrEmpty(Name) ? Mmsi.ToString() : Name; }
        }
    }
}
