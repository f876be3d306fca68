using System.IO;
using System.Linq;

namespace Torrimex.Navsuite.LogicalDiskHelpers
{
    /// <summary>
    /// What DriveInfoHelper.GetInfo finds out about the drive of a path.
    /// </summary>
    public class DriveInfoSystem
    {
        internal DriveInfoSystem(string drive, long free, int result)
        {
            Drive = drive;
            Free = free;
            Result = result;
        }

        /// <summary>
        /// Root folder of the drive.
        /// </summary>
        public string Drive { get; private set; }

        /// <summary>
        /// Free bytes on the drive.
        /// </summary>
        public long Free { get; private set; }

        /// <summary>
        /// 0 when the path cannot be reached, otherwise 1.
        /// </summary>
        public int Result { get; private set; }
    }

    /// <summary>
    /// Drives and folder sizes.
    /// </summary>
    public static class DriveInfoHelper
    {
        /// <summary>
        /// The drive holding a folder and its free space; Result 0 when the folder cannot be reached.
        /// </summary>
        public static DriveInfoSystem GetInfo(string path)
        {
            string fullPath = Path.GetFullPath(path);
            DriveInfo drive = DriveInfo.GetDrives()
                .Where(d => d.IsReady && fullPath.StartsWith(d.RootDirectory.FullName))
                .OrderByDescending(d => d.RootDirectory.FullName.Length).FirstOrDefault();
            if (drive == null || !Directory.Exists(fullPath))
            {
                return new DriveInfoSystem(fullPath, 0, 0);
            }
            return new DriveInfoSystem(drive.RootDirectory.FullName, drive.AvailableFreeSpace, 1);
        }

        /// <summary>
        /// Bytes of the files in a folder and its sub-folders; 0 when there is no such folder.
        /// </summary>
        public static long GetDirectorySize(string path)
        {
            return Directory.Exists(path) ? new DirectoryInfo(path).GetFiles("*", SearchOption.AllDirectories).Sum(f => f.Length) : 0;
        }
    }
}
