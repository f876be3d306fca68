using System.Collections.Generic;
using System.IO;
using Torrimex.Navsuite.Common;

namespace Torrimex.Toolkit.LanguageTranslation
{
    /// <summary>
    /// Language translation: the texts of the current language, read from Data/Strings.&lt;language&gt;.txt
    /// (one "key TAB text" a line). A key with no text is its own text.
    /// </summary>
    public static class LT
    {
        private static Dictionary<string, string> _texts;

        /// <summary>
        /// The text of a key in the current language, or the key itself.
        /// </summary>
        public static string Get(string key)
        {
            if (key == null)
            {
                return string.Empty;
            }
            string text;
            return Texts.TryGetValue(key, out text) ? text : key;
        }

        private static Dictionary<string, string> Texts
        {
            get
            {
                if (_texts == null)
                {
                    LoadLanguage(AppSettingsHelper.Get("Language", "English-US"));
                }
                return _texts;
            }
        }

        private static void LoadLanguage(string language)
        {
            var texts = new Dictionary<string, string>();
            string path = Path.Combine(AppSettingsHelper.ShippedDataFolder, "Strings." + language + ".txt");
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0)
                    {
                        texts[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                }
            }
            _texts = texts;
        }

        private static readonly System.Globalization.NumberFormatInfo _numberFmt = (System.Globalization.NumberFormatInfo)System.Globalization.CultureInfo.InvariantCulture.NumberFormat.Clone();

        /// <summary>
        /// The format of the numbers shown and typed: the invariant format with the chosen decimal separator.
        /// </summary>
        public static System.Globalization.NumberFormatInfo NumberFmt
        {
            get { return _numberFmt; }
        }

        /// <summary>
        /// The decimal separator of the numbers shown and typed.
        /// </summary>
        public static string DecimalSeparator
        {
            get { return _numberFmt.NumberDecimalSeparator; }
            set { _numberFmt.NumberDecimalSeparator = value; }
        }
    }
}
