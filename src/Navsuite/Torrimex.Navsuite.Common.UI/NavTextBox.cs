namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// Tree leaf with a title, a text content and an EDIT button: takes any non-blank typed text, trimmed.
    /// </summary>
    public class NavTextBox : NavTextBoxBase
    {
        protected override string Accept(string text)
        {
            text = text.Trim();
            return text.Length == 0 ? null : text;
        }
    }
}
