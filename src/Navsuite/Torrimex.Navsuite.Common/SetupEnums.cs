namespace Torrimex.Navsuite.Common
{
    // The setup properties' enumerations. The System Setup lists key their items by the integer values
    // of the parallel enums (DistanceBearingMode, NavigationEndOfRouteAction, RadarStandyMode), and the
    // setup casts those keys to BearingMode, AtEndOfRoute and PowerOnAction: their values agree.
    // The enums with no named members are only ever cast from the keys of their lists.

    /// <summary>
    /// Bearing reference of the bearing, autopilot and heading-priority settings.
    /// </summary>
    public enum BearingMode
    {
        True = 0,
        Magnetic = 1,
        Auto = 2,
        Bearing = 3
    }

    /// <summary>
    /// Bearing modes listed by the System Setup (values as <see cref="BearingMode"/>).
    /// </summary>
    public enum DistanceBearingMode
    {
        True = BearingMode.True,
        Magnetic = BearingMode.Magnetic,
        Auto = BearingMode.Auto,
        HeadTo = BearingMode.Bearing
    }

    /// <summary>
    /// What navigation does at the end of a route.
    /// </summary>
    public enum AtEndOfRoute
    {
        Stop = 0,
        KeepNavigating = 1
    }

    /// <summary>
    /// End-of-route actions listed by the System Setup (values as <see cref="AtEndOfRoute"/>).
    /// </summary>
    public enum NavigationEndOfRouteAction
    {
        Stop = AtEndOfRoute.Stop,
        Continue = AtEndOfRoute.KeepNavigating
    }

    /// <summary>
    /// State of the radar at power-on.
    /// </summary>
    public enum PowerOnAction
    {
        StandBy = 0,
        RemainOff = 1
    }

    /// <summary>
    /// Radar power-on states listed by the System Setup (values as <see cref="PowerOnAction"/>).
    /// </summary>
    public enum RadarStandyMode
    {
        StandBy = PowerOnAction.StandBy,
        Off = PowerOnAction.RemainOff
    }

    /// <summary>
    /// Bit rate (kbit/s) of the WMA files recorded from CDs.
    /// </summary>
    public enum RecordCDBitRateSetting
    {
        Kbps128 = 128,
        Kbps160 = 160,
        Kbps192 = 192
    }

    /// <summary>
    /// Display format of latitude and longitude.
    /// </summary>
    public enum PositionFormat
    {
        DegreesMinutes,
        DecimalDegrees
    }

    /// <summary>
    /// 12 or 24 hour time display.
    /// </summary>
    public enum TimeFormat
    {
        TwentyFourHourFormat = 0,
        TwelveHourFormat = 1,
        Format12 = TwelveHourFormat
    }

    /// <summary>
    /// Source of the magnetic variation.
    /// </summary>
    public enum VariationSource
    {
        Auto = 0
    }

    /// <summary>
    /// Source of the position.
    /// </summary>
    public enum PositionSource
    {
    }

    /// <summary>
    /// DGPS differential operation mode.
    /// </summary>
    public enum DifferentialOperation
    {
    }

    /// <summary>
    /// Type of the radar scanner.
    /// </summary>
    public enum ScannerType
    {
    }

    /// <summary>
    /// Simulator mode.
    /// </summary>
    public enum SimulateModeEnum
    {
    }

    /// <summary>
    /// Receive filter of the sounder.
    /// </summary>
    public enum SounderRecieveFilterEnum
    {
    }

    /// <summary>
    /// Speed input of the SmartCraft engine data.
    /// </summary>
    public enum SpeedInput
    {
    }
}
