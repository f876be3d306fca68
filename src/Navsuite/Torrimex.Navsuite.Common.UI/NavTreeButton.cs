using System;
using System.Drawing;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// Tree leaf with a title that acts when pressed: raises ButtonClicked.
    /// </summary>
    public class NavTreeButton : NavTreeLeaf
    {
        /// <summary>
        /// Raised when the leaf is pressed.
        /// </summary>
        public event EventHandler ButtonClicked;

        public override void Press()
        {
            if (ButtonClicked != null)
            {
                ButtonClicked(this, EventArgs.Empty);
            }
        }

        protected override void PaintValue(Graphics g, Rectangle bounds, Color foreColor)
        {
            using (Brush back = new TextureBrush(_currentTheme.GetImage("BtnDefaultActiveUp")))
            using (Brush arrow = new SolidBrush(foreColor))
            {
                g.FillRectangle(back, bounds);
                int mid = bounds.Y + bounds.Height / 2, x = bounds.Right - bounds.Height / 2;
                g.FillPolygon(arrow, new[] { new Point(x - 5, mid - 6), new Point(x + 3, mid), new Point(x - 5, mid + 6) });
            }
        }
    }
}
