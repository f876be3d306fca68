namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// State of a MultiButton. Disabled and Inactive buttons do not react to a press.
    /// </summary>
    public enum ButtonState
    {
        ButtonDefault,
        Enabled,
        Disabled,
        Active,
        Inactive,
        Released,
        UpShort
    }

    /// <summary>
    /// Part of a MultiButton its text is drawn in.
    /// </summary>
    public enum ButtonSector
    {
        Bottom
    }
}
