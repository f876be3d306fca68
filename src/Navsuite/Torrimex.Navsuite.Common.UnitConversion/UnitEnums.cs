namespace Torrimex.Navsuite.Common.UnitConversion
{
    // The System Setup lists are filled from these names, keyed by their 1-based position, and the
    // selected key is cast back to the enum: so each enum declares its names in order with values 1..n,
    // and the names are the CurrentDisplayUnit strings of the unit formats.

    /// <summary>
    /// Large-distance display units.
    /// </summary>
    public enum DistanceUnitsLarge
    {
        Kilometers = 1,
        NauticalMiles = 2,
        Miles = 3
    }

    /// <summary>
    /// Small-distance display units.
    /// </summary>
    public enum DistanceUnitsSmall
    {
        Feet = 1,
        Yards = 2,
        Meters = 3
    }

    /// <summary>
    /// Depth display units.
    /// </summary>
    public enum DepthUnits
    {
        Feet = 1,
        Meters = 2,
        Fathoms = 3
    }

    /// <summary>
    /// Speed display units.
    /// </summary>
    public enum SpeedUnits
    {
        Knots = 1,
        MPH = 2,
        KPH = 3
    }

    /// <summary>
    /// Temperature display units.
    /// </summary>
    public enum TemperatureUnits
    {
        Fahrenheit = 1,
        Celsius = 2
    }

    /// <summary>
    /// Liquid-volume display units.
    /// </summary>
    public enum LiquidVolumeUnits
    {
        Gallons = 1,
        Liters = 2,
        ImperialGallons = 3
    }

    /// <summary>
    /// Pressure display units.
    /// </summary>
    public enum PressureUnits
    {
        Bar = 1,
        PSI = 2,
        Hectopascal = 3
    }
}
