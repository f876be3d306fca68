namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// Dialog with a grid of text boxes in two columns.
    /// </summary>
    public class NavTextBoxGrid2Dialog : NavDialog
    {
        /// <param name="key">The key the dialog is registered by.</param>
        public NavTextBoxGrid2Dialog(string key) : base(key)
        {
        }
    }
}
