using System.Collections.Specialized;
using System.Drawing;
using System.Reflection;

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

        /// <summary>
        /// The bitmaps of the program's image resources whose path starts with a base, by path.
        /// </summary>
        public static HybridDictionary GetBitmapsAt(string pathBase)
        {
            HybridDictionary bitmaps = new HybridDictionary();
            Assembly assembly = Assembly.GetEntryAssembly() ?? typeof(IL).Assembly;
            foreach (string name in assembly.GetManifestResourceNames())
            {
                if (name.StartsWith(pathBase))
                {
                    bitmaps[name] = new Bitmap(assembly.GetManifestResourceStream(name));
                }
            }
            return bitmaps;
        }
    }
}
