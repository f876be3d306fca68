namespace Torrimex.Navsuite.Common.Enumerations
{
    /// <summary>
    /// Kind of application that can be shown in a pane.
    /// </summary>
    public enum ApplicationType
    {
        Charts,
        Surveillance,
        Guidance,
        Navigation,
        MultifunctionDisplays,
        CameraApp,
        Fishing,
        CoreSettings,
        Settings,
        Media,
        GPIO,
        Management,
        OverLay
    }
}
