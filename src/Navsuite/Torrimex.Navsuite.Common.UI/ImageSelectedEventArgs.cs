using System;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// Image-selected event of a NavImageSelectBox.
    /// </summary>
    public delegate void ImageSelectedDelegate(object sender, ImageSelectedEventArgs e);

    /// <summary>
    /// Arguments of ImageSelectedDelegate: the picked icon and its colour.
    /// </summary>
    public class ImageSelectedEventArgs : EventArgs
    {
        private readonly string _selectedImageKey;
        private readonly byte _selectedColor;

        /// <param name="selectedImageKey">Key of the picked icon.</param>
        /// <param name="selectedColor">Id of the icon's colour.</param>
        public ImageSelectedEventArgs(string selectedImageKey, byte selectedColor)
        {
            _selectedImageKey = selectedImageKey;
            _selectedColor = selectedColor;
        }

        /// <summary>
        /// Key of the picked icon.
        /// </summary>
        public string SelectedImageKey
        {
            get { return _selectedImageKey; }
        }

        /// <summary>
        /// Id of the icon's colour.
        /// </summary>
        public byte SelectedColor
        {
            get { return _selectedColor; }
        }
    }
}
