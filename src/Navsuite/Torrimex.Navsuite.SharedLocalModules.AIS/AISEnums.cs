namespace Torrimex.Navsuite.SharedLocalModules.AIS
{
    /// <summary>
    /// Vessel category of an AIS target, from its AIS ship-and-cargo type code; each can be hidden from
    /// the lists.
    /// </summary>
    public enum AISShipType
    {
        Cargo,
        HighSpeed,
        Passenger,
        Tanker,
        Tug,
        Other
    }

    /// <summary>
    /// Sort order of the AIS target list (the DomainData of the list's sort button).
    /// </summary>
    public enum AISDataSort
    {
        /// <summary>Nearest first.</summary>
        Range,
        /// <summary>Closest point of approach, closest first.</summary>
        CPA,
        /// <summary>Time to the closest point of approach, soonest first; targets moving away last.</summary>
        TCPA,
        /// <summary>Alphabetical by name.</summary>
        Name,
        /// <summary>By MMSI number.</summary>
        MMSI
    }

    /// <summary>
    /// Sort order of the AIS safety message list (the DomainData of the list's sort button).
    /// </summary>
    public enum AISMessageSort
    {
        /// <summary>Newest first.</summary>
        Time,
        /// <summary>Alphabetical by the sending vessel, then newest first.</summary>
        Sender
    }
}
