using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.DataCaching;

namespace Torrimex.Navsuite.NMEAConfiguration
{
    /// <summary>
    /// The NMEA 0183 output sentences and whether each is sent (1) or not (0).
    /// </summary>
    public class CfgSetting
    {
        private readonly Dictionary<string, int> _sentenceSettings = new Dictionary<string, int>();

        public Dictionary<string, int> SentenceSettings
        {
            get { return _sentenceSettings; }
        }
    }

    /// <summary>
    /// Access to the NMEA output configuration.
    /// </summary>
    public interface INMEACfg
    {
        /// <summary>
        /// The output sentences; setting it stores them.
        /// </summary>
        CfgSetting Cfg { get; set; }

        /// <summary>
        /// The baud rate of the NMEA output; setting it stores it.
        /// </summary>
        int BaudRate { set; }
    }

    /// <summary>
    /// The NMEA output configuration, kept as NMEAOutput.txt in the data folder (lines "name=value":
    /// the sentences, 1 or 0, and BaudRate); until it is first stored it is read from the shipped defaults.
    /// </summary>
    public class NMEACfg : INMEACfg
    {
        private const string FileName = "NMEAOutput.txt";
        private const string BaudRateKey = "BaudRate";

        public CfgSetting Cfg
        {
            get
            {
                CfgSetting cfg = new CfgSetting();
                foreach (KeyValuePair<string, int> entry in Read().Where(e => e.Key != BaudRateKey))
                {
                    cfg.SentenceSettings[entry.Key] = entry.Value;
                }
                return cfg;
            }
            set
            {
                Dictionary<string, int> entries = new Dictionary<string, int>(value.SentenceSettings);
                entries[BaudRateKey] = Read()[BaudRateKey];
                Write(entries);
            }
        }

        public int BaudRate
        {
            get { return Read()[BaudRateKey]; }
            set
            {
                Dictionary<string, int> entries = Read();
                entries[BaudRateKey] = value;
                Write(entries);
            }
        }

        private static string StoredFile
        {
            get { return Path.Combine(DataCache.Instance.DataFolder, FileName); }
        }

        private static Dictionary<string, int> Read()
        {
            string file = File.Exists(StoredFile) ? StoredFile : Path.Combine(AppSettingsHelper.ShippedDataFolder, "Defaults", FileName);
            return File.ReadAllLines(file)
                .Where(line => line.Contains("=") && !line.StartsWith("#"))
                .Select(line => line.Split('='))
                .ToDictionary(parts => parts[0].Trim(), parts => int.Parse(parts[1].Trim(), CultureInfo.InvariantCulture));
        }

        private static void Write(Dictionary<string, int> entries)
        {
            Directory.CreateDirectory(DataCache.Instance.DataFolder);
            File.WriteAllLines(StoredFile, entries.Select(e => e.Key + "=" + e.Value.ToString(CultureInfo.InvariantCulture)));
        }
    }
}
