using System.IO;

namespace Torrimex.Navsuite.Common
{
    /// <summary>
    /// A named marker left on disk for the next start of the program (e.g. the new machine name carried
    /// over a restart): the file &lt;name&gt;.marker in the data folder, holding a text.
    /// </summary>
    public class MarkerFile
    {
        private readonly string _path;

        /// <param name="name">Name of the marker.</param>
        public MarkerFile(string name)
        {
            _path = Path.Combine(AppSettingsHelper.GetFolder("DataFolder", "NSData"), name + ".marker");
        }

        /// <summary>
        /// The marker is on disk.
        /// </summary>
        public bool Exists
        {
            get { return File.Exists(_path); }
        }

        /// <summary>
        /// Leaves the marker, holding a text.
        /// </summary>
        public void Create(string content)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            File.WriteAllText(_path, content);
        }

        /// <summary>
        /// Removes the marker.
        /// </summary>
        public void Delete()
        {
            File.Delete(_path);
        }
    }
}
