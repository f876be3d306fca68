namespace Torrimex.Navsuite.Common
{
    /// <summary>
    /// UI interaction mode of the panes.
    /// </summary>
    public enum UIMode
    {
        CAB,
        Menu
    }

    /// <summary>
    /// Whether a pane shows its menu indicator (the soft-key menu column).
    /// </summary>
    public enum MenuIndicatorMode
    {
        Show,
        Hide
    }
}
