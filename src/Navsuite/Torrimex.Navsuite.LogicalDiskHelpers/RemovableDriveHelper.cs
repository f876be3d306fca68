using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Torrimex.Navsuite.Common;

namespace Torrimex.Navsuite.LogicalDiskHelpers
{
    /// <summary>
    /// The removable drives (USB sticks, memory cards) plugged in: the machine's removable drives that are
    /// ready, and the folders the RemovableDriveFolders setting names in their stead.
    /// </summary>
    public class RemovableDriveHelper
    {
        private static readonly RemovableDriveHelper _instance = new RemovableDriveHelper();

        private RemovableDriveHelper()
        {
        }

        public static RemovableDriveHelper Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The root folders of the removable drives.
        /// </summary>
        public IList RemovableDrives
        {
            get { return Drives().Select(d => d.Value).ToList(); }
        }

        public string[] RemovableDrivesAsArray
        {
            get { return Drives().Select(d => d.Value).ToArray(); }
        }

        /// <summary>
        /// Free bytes of a removable drive, named by its letter or its root folder; 0 when it is not plugged in.
        /// </summary>
        public long AvailableFreeSpace(string drive)
        {
            foreach (KeyValuePair<string, string> found in Drives())
            {
                if (string.Equals(found.Key, drive.TrimEnd(':', '\\', '/'), StringComparison.OrdinalIgnoreCase) || found.Value == drive)
                {
                    return DriveInfoHelper.GetInfo(found.Value).Free;
                }
            }
            return 0;
        }

        /// <summary>
        /// The drives plugged in: letter (or name) and root folder.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, string>> Drives()
        {
            foreach (DriveInfo drive in DriveInfo.GetDrives().Where(d => d.DriveType == DriveType.Removable && d.IsReady))
            {
                yield return new KeyValuePair<string, string>(drive.Name.TrimEnd(':', '\\', '/'), drive.RootDirectory.FullName);
            }
            foreach (string pair in AppSettingsHelper.RemovableDriveFolders.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split('=');
                string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, parts[1].Trim());
                if (Directory.Exists(folder))
                {
                    yield return new KeyValuePair<string, string>(parts[0].Trim(), Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
                }
            }
        }
    }
}
