using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Torrimex.Navsuite.SharedUI
{
    /// <summary>
    /// The chart icons of user objects (waypoints, event marks), by icon id. The icons have no art here:
    /// each is a placeholder drawn at run time, a square of the icon's colour with the id's initial.
    /// </summary>
    public class ChartIcons
    {
        private static readonly string[] IconIds = { "Waypoint", "EventMark", "Anchor", "Fish", "Flag", "Buoy", "Wreck", "Diver" };
        private static readonly ChartIcons _instance = new ChartIcons();

        private readonly Dictionary<string, Image> _images = new Dictionary<string, Image>();

        private ChartIcons()
        {
        }

        /// <summary>
        /// The chart icons of this process.
        /// </summary>
        public static ChartIcons Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The icon of an id drawn in a colour.
        /// </summary>
        public Image Get(string iconId, Color color)
        {
            string key = iconId + "|" + color.ToArgb();
            lock (_images)
            {
                Image image;
                if (!_images.TryGetValue(key, out image))
                {
                    Bitmap bitmap = new Bitmap(16, 16);
                    using (Graphics g = Graphics.FromImage(bitmap))
                    using (Brush back = new SolidBrush(color))
                    using (Font font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold))
                    {
                        g.FillRectangle(back, 1, 1, 14, 14);
                        Color text = color.GetBrightness() > 0.5f ? Color.Black : Color.White;
                        using (Brush initial = new SolidBrush(text))
                        {
                            g.DrawString(string.IsNullOrEmpty(iconId) ? "?" : iconId.Substring(0, 1), font, initial, 2, 1);
                        }
                    }
                    image = _images[key] = bitmap;
                }
                return image;
            }
        }

        /// <summary>
        /// Each icon id with its icon in the default colour.
        /// </summary>
        public KeyValuePair<string, Image>[] GetChartIconInfoArray()
        {
            Color color = UserObjectResources.Instance(0).GetColor(0);
            return IconIds.Select(id => new KeyValuePair<string, Image>(id, Get(id, color))).ToArray();
        }
    }
}
