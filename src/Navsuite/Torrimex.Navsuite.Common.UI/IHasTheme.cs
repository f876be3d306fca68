namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// A control that takes the current theme.
    /// </summary>
    public interface IHasTheme
    {
        /// <summary>
        /// The theme the control draws itself with.
        /// </summary>
        Theme CurrentTheme { set; }
    }
}
