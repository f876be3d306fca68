using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// Tree leaf with a title that acts when pressed: raises ButtonClicked. Its button shows what a press does.
    /// </summary>
    public class NavTreeButton : NavTreeLeaf
    {
        private string _buttonText = string.Empty;

        /// <summary>
        /// Raised when the leaf is pressed.
        /// </summary>
        public event EventHandler ButtonClicked;

        /// <summary>
        /// Text of the button (e.g. View, Configure).
        /// </summary>
        public string ButtonText
        {
            get { return _buttonText; }
            set { _buttonText = value ?? string.Empty; Invalidate(); }
        }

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
            TextRenderer.DrawText(g, _buttonText, Font, bounds, _currentTheme.GetColor("BtnTextColorDefaultActive"),
                TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
        }
    }
}
