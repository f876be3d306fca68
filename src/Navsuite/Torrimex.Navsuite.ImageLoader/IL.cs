using System.Drawing;

namespace Torrimex.Navsuite.ImageLoader
{
    /// <summary>
    /// Image loader. The images have no art here: each is a blank placeholder made at run time.
    /// </summary>
    public static class IL
    {
        /// <summary>
        /// The bitmap of an image resource path: a blank placeholder.
        /// </summary>
        public static Bitmap GetBitmap(string path)
        {
            Bitmap bitmap = new Bitmap(96, 72);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.DimGray);
            }
            return bitmap;
        }
    }
}
