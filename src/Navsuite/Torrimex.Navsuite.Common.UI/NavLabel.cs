using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// Label of a dialog; its owner gives it the theme's colours and font.
    /// </summary>
    public class NavLabel : Label
    {
        public NavLabel()
        {
            TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        }
    }
}
