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
    }
}
