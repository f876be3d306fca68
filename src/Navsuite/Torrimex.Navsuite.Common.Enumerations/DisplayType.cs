namespace Torrimex.Navsuite.Common.Enumerations
{
    /// <summary>
    /// Page layout: the number and arrangement of the panes on a page.
    /// </summary>
    public enum DisplayType
    {
        /// <summary>One pane on the whole page.</summary>
        Weed,
        /// <summary>Two panes, one above the other.</summary>
        Stack2,
        /// <summary>Three panes, one above the other.</summary>
        Stack3,
        /// <summary>Two panes side by side.</summary>
        Split,
        /// <summary>One pane on the left, two stacked on the right.</summary>
        Trio
    }
}
