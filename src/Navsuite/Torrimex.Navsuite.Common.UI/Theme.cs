/*
 * Loads a theme XML file once into a table of elements and answers typed lookups (colours, fonts,
 * images, points, sizes, pixel counts) from it. Every getter reads a text value through GetValue,
 * which falls back to the getter's own default when the theme has no entry, then parses that text.
 * Fonts and images are built on first request and cached per key, so repeated calls return the
 * same object. Default creates its theme on first use from Theme.xml in the shipped data folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using Torrimex.Navsuite.Common;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// Named locations of the theme.
    /// </summary>
    public enum ThemeLocation
    {
        ChartFrameTopLeft,
        RadarFrameTopLeft,
        EchoFrameTopLeft,
        Menu
    }

    /// <summary>
    /// Named sizes of the theme.
    /// </summary>
    public enum ThemeSize
    {
        ChartFrameSmall,
        Large
    }

    /// <summary>
    /// Named dimensions (pixels) of the theme.
    /// </summary>
    public enum ThemeDimension
    {
        ScrollButtonDimension,
        DialogScrollSpacing
    }

    /// <summary>
    /// UI theme: colours, fonts, images, sizes and locations by key, read from Data/Theme.xml.
    /// The theme has no art: an image is a blank placeholder of the colour the theme gives it.
    /// </summary>
    public class Theme
    {
        private static Theme _default;

        /// <summary>
        /// Keyed by "&lt;element name&gt;:&lt;key attribute&gt;", so &lt;Color key="Menu" .../&gt;
        /// is stored as "Color:Menu". A later element with the same name and key replaces the
        /// earlier one.
        /// </summary>
        private readonly Dictionary<string, XmlElement> _entries = new Dictionary<string, XmlElement>();
        private readonly Dictionary<string, Font> _fonts = new Dictionary<string, Font>();
        private readonly Dictionary<string, Image> _images = new Dictionary<string, Image>();

        private Theme(string path)
        {
            // A missing file leaves the table empty, so every getter returns its default value.
            if (File.Exists(path))
            {
                XmlDocument document = new XmlDocument();
                document.Load(path);
                // Only the root's direct child elements are read; comments, text and deeper
                // nesting are skipped.
                foreach (XmlElement element in document.DocumentElement.ChildNodes.OfType<XmlElement>())
                {
                    _entries[element.Name + ":" + element.GetAttribute("key")] = element;
                }
            }
        }

        /// <summary>
        /// The theme the panes start with.
        /// </summary>
        public static Theme Default
        {
            get
            {
                if (_default == null)
                {
                    _default = new Theme(Path.Combine(AppSettingsHelper.ShippedDataFolder, "Theme.xml"));
                }
                return _default;
            }
        }

        public Color GetColor(string key)
        {
            return ColorTranslator.FromHtml(GetValue("Color", key, "#FFFFFF"));
        }

        public Font GetFont(string key)
        {
            Font font;
            if (!_fonts.TryGetValue(key, out font))
            {
                // The value is "family,size,style", e.g. "Sans,10,Regular". The size is parsed
                // with the invariant culture and the style must name a FontStyle member. The font
                // is cached, so every caller shares one instance.
                string[] parts = GetValue("Font", key, "Sans,10,Regular").Split(',');
                font = _fonts[key] = new Font(parts[0], float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture),
                    (FontStyle)Enum.Parse(typeof(FontStyle), parts[2]));
            }
            return font;
        }

        /// <summary>
        /// A blank placeholder image of the colour the theme gives the key.
        /// </summary>
        public Image GetImage(string key)
        {
            Image image;
            if (!_images.TryGetValue(key, out image))
            {
                // A 16×16 bitmap is filled with the colour of the key's Image entry, or #404040
                // when there is none, and then cached.
                Bitmap bitmap = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(ColorTranslator.FromHtml(GetValue("Image", key, "#404040")));
                }
                image = _images[key] = bitmap;
            }
            return image;
        }

        public Point GetLocation(ThemeLocation location)
        {
            // The value is "x,y", e.g. "12,40" gives Point(12, 40). A missing entry gives 0,0.
            string[] parts = GetValue("Location", location.ToString(), "0,0").Split(',');
            return new Point(int.Parse(parts[0]), int.Parse(parts[1]));
        }

        public Size GetSize(ThemeSize size)
        {
            string[] parts = GetValue("Size", size.ToString(), "100,100").Split(',');
            return new Size(int.Parse(parts[0]), int.Parse(parts[1]));
        }

        public int GetDimension(ThemeDimension dimension)
        {
            return int.Parse(GetValue("Dimension", dimension.ToString(), "0"));
        }

        private string GetValue(string kind, string key, string defaultValue)
        {
            XmlElement element;
            return _entries.TryGetValue(kind + ":" + key, out element) ? element.GetAttribute("value") : defaultValue;
        }
    }
}
