using System.Drawing;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// Tree leaf with a title and a tick box: pressing it toggles the tick and raises StateChanged.
    /// </summary>
    public class NavCheckBox : NavTreeLeaf
    {
        private bool _checked;

        /// <summary>
        /// Raised with the new state when the tick changes.
        /// </summary>
        public event NavCheckBoxStateChangedEventHandler StateChanged;

        /// <summary>
        /// The tick; setting it to another state raises StateChanged.
        /// </summary>
        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (value != _checked)
                {
                    CheckedNoEvent = value;
                    if (StateChanged != null)
                    {
                        StateChanged(this, new NavCheckBoxStateChangedArgs(value));
                    }
                }
            }
        }

        /// <summary>
        /// Sets the tick without raising StateChanged (to show a state changed elsewhere).
        /// </summary>
        public bool CheckedNoEvent
        {
            set { _checked = value; Invalidate(); }
        }

        public override void Press()
        {
            Checked = !_checked;
        }

        protected override void PaintValue(Graphics g, Rectangle bounds, Color foreColor)
        {
            int side = bounds.Height - 8;
            Rectangle box = new Rectangle(bounds.X + 4, bounds.Y + 4, side, side);
            using (Pen pen = new Pen(foreColor, 2))
            {
                g.DrawRectangle(pen, box);
                if (_checked)
                {
                    g.DrawLines(pen, new[] { new Point(box.X + 3, box.Y + side / 2), new Point(box.X + side / 2, box.Bottom - 3), new Point(box.Right - 3, box.Y + 3) });
                }
            }
        }
    }
}
