using System;
using System.Configuration;

namespace Torrimex.Navsuite.Common
{
    /// <summary>
    /// Typed access to the application configuration (App.config appSettings).
    /// </summary>
    public static class AppSettingsHelper
    {
        /// <summary>
        /// The product variant the software runs on (setting "Product").
        /// </summary>
        public static ProductCode Product
        {
            get { return (ProductCode)Enum.Parse(typeof(ProductCode), Get("Product", ProductCode.CyvofenPC.ToString())); }
        }

        /// <summary>
        /// Base name of the image resources (setting "ImageResourceBasePath").
        /// </summary>
        public static string ImageResourceBasePath
        {
            get { return Get("ImageResourceBasePath", "Torrimex.Navsuite.Images"); }
        }

        /// <summary>
        /// Reads a setting, or the default when it is not set.
        /// </summary>
        internal static string Get(string key, string defaultValue)
        {
            string value = ConfigurationManager.AppSettings[key];
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        /// <summary>
        /// The folder of the data shipped with the program (menus, theme, texts, default data sets).
        /// </summary>
        internal static string ShippedDataFolder
        {
            get { return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data"); }
        }

        /// <summary>
        /// Resolves a folder setting: relative paths are taken from the program's folder.
        /// </summary>
        internal static string GetFolder(string key, string defaultValue)
        {
            return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Get(key, defaultValue));
        }

        /// <summary>
        /// Backlight levels are kept by a simulation instead of the CIP (setting "DebugBacklight", true or false).
        /// </summary>
        public static bool DebugBacklight
        {
            get { return bool.Parse(Get("DebugBacklight", bool.FalseString)); }
        }

        /// <summary>
        /// Address the network-module discovery is sent to (setting "NetworkModuleDiscoveryAddress");
        /// the broadcast address when not set.
        /// </summary>
        public static System.Net.IPAddress NetworkModuleDiscoveryAddress
        {
            get { return System.Net.IPAddress.Parse(Get("NetworkModuleDiscoveryAddress", System.Net.IPAddress.Broadcast.ToString())); }
        }

        /// <summary>
        /// An AIS receiver is fitted (setting "AIS", true or false).
        /// </summary>
        public static bool AIS
        {
            get { return bool.Parse(Get("AIS", bool.FalseString)); }
        }

        /// <summary>
        /// The AIS simulation may be switched on in System Setup (setting "ShowAISSimulateOption", true or false).
        /// </summary>
        public static bool ShowAISSimulateOption
        {
            get { return bool.Parse(Get("ShowAISSimulateOption", bool.FalseString)); }
        }

        /// <summary>
        /// The product has a feature (setting "Features": the feature codes, e.g. "+AP+DS").
        /// </summary>
        public static bool Feature(string featureCode)
        {
            return Get("Features", string.Empty).Contains(featureCode);
        }

        /// <summary>
        /// A mouse is connected, so the scroll buttons are shown (setting "IsMouseConnected", true or false).
        /// </summary>
        public static bool IsMouseConnected
        {
            get { return bool.Parse(Get("IsMouseConnected", bool.TrueString)); }
        }

        private static bool? _useSimNet;

        /// <summary>
        /// The SimNet bus is used (setting "UseSimNet", true or false); the program may switch it off.
        /// </summary>
        public static bool UseSimNet
        {
            get { return _useSimNet ?? bool.Parse(Get("UseSimNet", bool.TrueString)); }
            set { _useSimNet = value; }
        }

        /// <summary>
        /// The OP30 keypads are not looked for (setting "IgnoreOP30", true or false).
        /// </summary>
        public static bool IgnoreOP30
        {
            get { return bool.Parse(Get("IgnoreOP30", bool.FalseString)); }
        }

        /// <summary>
        /// Folder of the radar's log files (setting "RadarLogFileLocation"); relative to the program's folder.
        /// </summary>
        public static string RadarLogFileLocation
        {
            get { return GetFolder("RadarLogFileLocation", "RadarLogs"); }
        }

        /// <summary>
        /// Name of the radar's upgrade file on a removable drive (setting "RadarUpgradeFile").
        /// </summary>
        public static string RadarUpgradeFile
        {
            get { return Get("RadarUpgradeFile", "RadarUpgrade.bin"); }
        }

        /// <summary>
        /// Name of the sounder's upgrade file on a removable drive (setting "SounderUpgradeFile").
        /// </summary>
        public static string SounderUpgradeFile
        {
            get { return Get("SounderUpgradeFile", "SounderUpgrade.bin"); }
        }

        /// <summary>
        /// Path of the C-Map chart manager program (setting "ChartManagerPath"; relative paths are taken from
        /// the program's folder; not set: none is installed).
        /// </summary>
        public static string ChartManagerPath
        {
            get { return GetFolder("ChartManagerPath", string.Empty); }
        }

        /// <summary>
        /// Path of the device spy program (setting "DeviceSpyPath").
        /// </summary>
        public static string DeviceSpyPath
        {
            get { return Get("DeviceSpyPath", string.Empty); }
        }

        /// <summary>
        /// Regular expression of the channels the channel diagnostics dump (setting "ChannelDumpFilter").
        /// </summary>
        public static string ChannelDumpFilter
        {
            get { return Get("ChannelDumpFilter", ".*"); }
        }

        /// <summary>
        /// Free space, in bytes, below which a disk counts as full (setting "LowDiskSpace").
        /// </summary>
        public static long LowDiskSpace
        {
            get { return long.Parse(Get("LowDiskSpace", "104857600")); }
        }

        /// <summary>
        /// Multicast address of the event mediator (setting "EventMediatorMulticastAddress").
        /// </summary>
        public static System.Net.IPAddress EventMediatorMulticastAddress
        {
            get { return System.Net.IPAddress.Parse(Get("EventMediatorMulticastAddress", "239.255.50.1")); }
        }

        /// <summary>
        /// Name of the network card that Network Diagnostics reports (setting "NetworkDiagnosticsCard");
        /// not set: "Local Area Connection", the card's name on the display.
        /// </summary>
        public static string NetworkDiagnosticsCard
        {
            get { return Get("NetworkDiagnosticsCard", "Local Area Connection"); }
        }

        /// <summary>
        /// Machine name of the master node this display follows (setting "MasterNode"); not set: the
        /// display is its own master.
        /// </summary>
        public static string MasterNode
        {
            get { return Get("MasterNode", string.Empty); }
        }

        /// <summary>
        /// Folders standing in for removable drives (setting "RemovableDriveFolders": "letter=folder" pairs
        /// separated by ';', folders relative to the program's folder).
        /// </summary>
        public static string RemovableDriveFolders
        {
            get { return Get("RemovableDriveFolders", string.Empty); }
        }

        /// <summary>
        /// Folder of the backups of the data sets (setting "BackupFolder"); relative to the program's folder.
        /// </summary>
        public static string BackupFolder
        {
            get { return GetFolder("BackupFolder", "NSBackup"); }
        }

        /// <summary>
        /// Folder of this machine shared as "Media" for the media libraries (setting "MediaFolder");
        /// relative to the program's folder.
        /// </summary>
        public static string MediaFolder
        {
            get { return GetFolder("MediaFolder", "Media"); }
        }
    }
}
