/*
 * Draws the icons of the favourite pages, each a small picture of the page's pane layout with
 * every pane filled in its application's colour and labelled with the application's translated
 * name. GetPaneBounds splits the icon into panes, GenerateIcon paints them, and SaveIcon stores a
 * finished icon as a PNG named after the page. GetPageIcons prefers a stored PNG and draws from
 * the page's settings only when none exists. Every file path comes from IconFolder, which is
 * worked out again from the data folder on each use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Torrimex.Navsuite.Applications;
using Torrimex.Navsuite.Common.Enumerations;
using Torrimex.Navsuite.DataCaching;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.ImageLoader
{
    /// <summary>
    /// The icons of the favourite pages: the page's layout with each pane's application, drawn from the
    /// page data and kept as PNG files in the PageIcons folder of the data folder.
    /// </summary>
    public static class PageIconController
    {
        private static readonly Size IconSize = new Size(96, 72);
        /// <summary>
        /// A pane's colour is its application's enum value modulo the 13 entries here, so values 13
        /// apart share a colour.
        /// </summary>
        private static readonly Color[] AppColors =
        {
            Color.SteelBlue, Color.DarkGreen, Color.DarkOrange, Color.Teal, Color.SlateBlue, Color.Sienna, Color.DarkCyan,
            Color.Gray, Color.DimGray, Color.Purple, Color.Olive, Color.Maroon, Color.Black
        };

        /// <summary>
        /// The pane rectangles of a layout within a size.
        /// </summary>
        public static Rectangle[] GetPaneBounds(DisplayType layout, Size size)
        {
            int w = size.Width, h = size.Height;
            switch (layout)
            {
                case DisplayType.Stack2:
                    // Integer division gives any leftover row to the last pane: with a height of
                    // 73 the two panes are 36 and 37 pixels high.
                    return new[] { new Rectangle(0, 0, w, h / 2), new Rectangle(0, h / 2, w, h - h / 2) };
                case DisplayType.Stack3:
                    // Each of the first two panes gets h / 3 rows and the third gets the rest: a
                    // height of 72 gives 24, 24 and 24, while 73 gives 24, 24 and 25, starting at
                    // y = 48.
                    return new[] { new Rectangle(0, 0, w, h / 3), new Rectangle(0, h / 3, w, h / 3), new Rectangle(0, 2 * (h / 3), w, h - 2 * (h / 3)) };
                case DisplayType.Split:
                    return new[] { new Rectangle(0, 0, w / 2, h), new Rectangle(w / 2, 0, w - w / 2, h) };
                case DisplayType.Trio:
                    // The left half spans the full height, and the right half is split into a top
                    // and a bottom pane.
                    return new[] { new Rectangle(0, 0, w / 2, h), new Rectangle(w / 2, 0, w - w / 2, h / 2), new Rectangle(w / 2, h / 2, w - w / 2, h - h / 2) };
                default:
                    return new[] { new Rectangle(0, 0, w, h) };
            }
        }

        /// <summary>
        /// Draws the icon of a page: its layout, each pane in its application's colour and name.
        /// </summary>
        public static Bitmap GenerateIcon(DisplayType layout, List<ApplicationType?> apps)
        {
            Bitmap icon = new Bitmap(IconSize.Width, IconSize.Height);
            Rectangle[] panes = GetPaneBounds(layout, IconSize);
            using (Graphics g = Graphics.FromImage(icon))
            using (Font font = new Font(FontFamily.GenericSansSerif, 7f))
            using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                g.Clear(Color.Black);
                for (int i = 0; i < panes.Length; i++)
                {
                    // Panes without a matching entry in apps stay black and unlabelled, and any
                    // apps beyond the pane count are ignored.
                    ApplicationType? app = i < apps.Count ? apps[i] : null;
                    // Shrinking each pane by one pixel on every side keeps the white outlines of
                    // neighbouring panes from running together.
                    Rectangle pane = Rectangle.Inflate(panes[i], -1, -1);
                    using (Brush brush = new SolidBrush(app.HasValue ? AppColors[(int)app.Value % AppColors.Length] : Color.Black))
                    {
                        g.FillRectangle(brush, pane);
                    }
                    g.DrawRectangle(Pens.White, pane);
                    if (app.HasValue)
                    {
                        // The label is the translation of "ApplicationType" followed by the enum
                        // name.
                        g.DrawString(LT.Get("ApplicationType" + app.Value), font, Brushes.White, pane, format);
                    }
                }
            }
            return icon;
        }

        /// <summary>
        /// Creates the icon folder if it is missing and overwrites any icon already stored for the
        /// page.
        /// </summary>
        public static void SaveIcon(string pageId, Bitmap icon)
        {
            Directory.CreateDirectory(IconFolder);
            icon.Save(Path.Combine(IconFolder, pageId + ".png"), ImageFormat.Png);
        }

        /// <summary>
        /// The icons of the favourite pages: the saved icon, or one drawn from the page data.
        /// </summary>
        public static Bitmap[] GetPageIcons()
        {
            Bitmap[] icons = new Bitmap[PageDataController.NumFavourites];
            for (int i = 0; i < icons.Length; i++)
            {
                // Favourite i is page number i + 2, padded to two digits: i = 0 gives PageKey +
                // "02" and i = 9 gives PageKey + "11".
                string pageId = PageDataController.PageKey + Convert.ToString(i + 2).PadLeft(2, '0');
                string path = Path.Combine(IconFolder, pageId + ".png");
                if (File.Exists(path))
                {
                    // The loaded bitmap is copied and then disposed, so the returned icon does not
                    // keep the file open.
                    using (Bitmap saved = new Bitmap(path))
                    {
                        icons[i] = new Bitmap(saved);
                    }
                }
                else
                {
                    Dictionary<string, string> settings = PageDataController.Instance.GetAllSettingsForPage(pageId);
                    // The Apps setting is a comma-separated list of ApplicationType names, one per
                    // pane, where an empty entry stands for an empty pane.
                    icons[i] = GenerateIcon((DisplayType)Enum.Parse(typeof(DisplayType), settings["DisplayType"]),
                        settings["Apps"].Split(',').Select(a => a.Length == 0 ? (ApplicationType?)null : (ApplicationType)Enum.Parse(typeof(ApplicationType), a)).ToList());
                }
            }
            return icons;
        }

        private static string IconFolder
        {
            get { return Path.Combine(DataCache.Instance.DataFolder, "PageIcons"); }
        }
    }
}
