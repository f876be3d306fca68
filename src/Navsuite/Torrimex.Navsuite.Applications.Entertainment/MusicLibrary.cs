using System.Data;

namespace Torrimex.Navsuite.Applications.Entertainment
{
    /// <summary>
    /// The media files of a library or of a portable drive: table Files of (FullPath, Kind, Folder, Name)
    /// rows, Kind "Music" or "Video", Folder the sub-folder under the library's root (e.g. "Artist/Album").
    /// </summary>
    public class MusicLibrary : DataSet
    {
        /// <summary>
        /// Creates the empty data set.
        /// </summary>
        public MusicLibrary()
        {
            DataSetName = "MusicLibrary";
            DataTable files = Tables.Add("Files");
            files.PrimaryKey = new[] { files.Columns.Add("FullPath", typeof(string)) };
            files.Columns.Add("Kind", typeof(string));
            files.Columns.Add("Folder", typeof(string));
            files.Columns.Add("Name", typeof(string));
        }

        /// <summary>
        /// The table of files.
        /// </summary>
        public DataTable Files
        {
            get { return Tables["Files"]; }
        }
    }
}
