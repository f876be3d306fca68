using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// Tree leaf for choosing an icon: shows the icon (in its colour) and its key; pressing it lists the
    /// icons of ImageList, and picking one raises ImageSelected with its key and the selected colour.
    /// </summary>
    public class NavImageSelectBox : NavListBox
    {
        private readonly Dictionary<string, Image> _images = new Dictionary<string, Image>();
        private Image _imageIcon;

        /// <summary>
        /// Raised with the key of the picked icon and the selected colour.
        /// </summary>
        public event ImageSelectedDelegate ImageSelected;

        /// <summary>
        /// The icons to choose from: each item an object[] { string key, Image image }.
        /// </summary>
        public ArrayList ImageList
        {
            set
            {
                _images.Clear();
                string[,] items = new string[value.Count, 2];
                for (int i = 0; i < value.Count; i++)
                {
                    object[] item = (object[])value[i];
                    items[i, 0] = items[i, 1] = (string)item[0];
                    _images[(string)item[0]] = (Image)item[1];
                }
                ListKeyValues = items;
            }
        }

        /// <summary>
        /// The icon shown.
        /// </summary>
        public Image ImageIcon
        {
            set { _imageIcon = value; Invalidate(); }
        }

        /// <summary>
        /// Id of the colour the icon is drawn in, handed on with ImageSelected.
        /// </summary>
        public byte SelectedColor { get; set; }

        protected override void OnItemPicked(string key, string text)
        {
            Image image;
            if (_images.TryGetValue(key, out image))
            {
                _imageIcon = image;
            }
            base.OnItemPicked(key, text);
            if (ImageSelected != null)
            {
                ImageSelected(this, new ImageSelectedEventArgs(key, SelectedColor));
            }
        }

        protected override void PaintValue(Graphics g, Rectangle bounds, Color foreColor)
        {
            int side = bounds.Height - 4;
            if (_imageIcon != null)
            {
                g.DrawImage(_imageIcon, bounds.X + 2, bounds.Y + 2, side, side);
            }
            base.PaintValue(g, new Rectangle(bounds.X + side + 4, bounds.Y, bounds.Width - side - 4, bounds.Height), foreColor);
        }
    }
}
