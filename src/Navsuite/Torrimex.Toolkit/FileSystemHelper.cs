using System.IO;

namespace Torrimex.Toolkit
{
    /// <summary>
    /// When <see cref="FileSystemHelper.CopyDirectory"/> overwrites a file the destination already has.
    /// </summary>
    public enum OverwriteScenarios
    {
        /// <summary>Only where the source file was written later than the destination file.</summary>
        OverwriteIfSourceIsNewer
    }

    /// <summary>
    /// File-system operations.
    /// </summary>
    public static class FileSystemHelper
    {
        /// <summary>
        /// Copies the files of a folder that match any of the patterns, and those of its subfolders,
        /// into a destination folder of the same shape, made where missing.
        /// </summary>
        /// <param name="source">The folder to copy; it must exist.</param>
        /// <param name="destination">The folder to copy into.</param>
        /// <param name="patterns">File-name patterns, such as "*.*".</param>
        /// <param name="overwrite">When an existing destination file is overwritten.</param>
        public static void CopyDirectory(string source, string destination, string[] patterns, OverwriteScenarios overwrite)
        {
            Directory.CreateDirectory(destination);
            foreach (string pattern in patterns)
            {
                foreach (string file in Directory.GetFiles(source, pattern))
                {
                    string target = Path.Combine(destination, Path.GetFileName(file));
                    if (!File.Exists(target) || File.GetLastWriteTimeUtc(file) > File.GetLastWriteTimeUtc(target))
                    {
                        File.Copy(file, target, true);
                    }
                }
            }
            foreach (string folder in Directory.GetDirectories(source))
            {
                CopyDirectory(folder, Path.Combine(destination, Path.GetFileName(folder)), patterns, overwrite);
            }
        }
    }
}
