namespace Torrimex.Navsuite.Common.UnitConversion
{
    /// <summary>
    /// The unit a measured quantity (such as "DistanceLarge") is currently shown in.
    /// </summary>
    public interface IUnitConversionInformation
    {
        /// <summary>
        /// Name of the display unit, e.g. "NauticalMiles", "KPH", "DegF".
        /// </summary>
        string CurrentDisplayUnit { get; }

        /// <summary>
        /// Code of the unit format, e.g. "24L" or "12L" for the local time.
        /// </summary>
        string CurrentUnit { get; }
    }
}
