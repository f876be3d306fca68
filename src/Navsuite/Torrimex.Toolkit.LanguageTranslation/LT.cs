using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Torrimex.Navsuite.Common;

namespace Torrimex.Toolkit.LanguageTranslation
{
    /// <summary>
    /// Language translation: the texts of the current language, read from Data/Strings.&lt;language&gt;.txt
    /// (one "key TAB text" a line). A key with no text is its own text.
    /// </summary>
    public static class LT
    {
        private const string StringsPrefix = "Strings.";

        private static Dictionary<string, string> _texts;
        private static string _currentLanguage;

        /// <summary>
        /// The text of a key in the current language, or the key itself.
        /// </summary>
        public static string Get(string key)
        {
            // A null key gives an empty string rather than throwing.
            if (key == null)
            {
                return string.Empty;
            }
            string text;
            // A key with no text shows the key itself, so an untranslated text still appears.
            return Texts.TryGetValue(key, out text) ? text : key;
        }

        /// <summary>
        /// The text of an enum value's name.
        /// </summary>
        public static string Get(Enum value)
        {
            // A null value throws on ToString.
            return Get(value.ToString());
        }

        /// <summary>
        /// The text of a key marked optional by a leading '@': the key without its mark where no text is given.
        /// </summary>
        public static string GetOptional(string key)
        {
            string text;
            // The lookup uses the key with its '@'. Without a text, every leading '@' is trimmed.
            // A null key throws.
            return Texts.TryGetValue(key, out text) ? text : key.TrimStart('@');
        }

        /// <summary>
        /// The text shown where a value is missing.
        /// </summary>
        public static string NoValue
        {
            get { return Get("N/A"); }
        }

        /// <summary>
        /// The language of the texts.
        /// </summary>
        public static string CurrentLanguage
        {
            get
            {
                if (_texts == null)
                {
                    // The first use loads the language named by the Language setting, with
                    // English-US as the default.
                    LoadLanguage(AppSettingsHelper.Get("Language", "English-US"));
                }
                return _currentLanguage;
            }
        }

        /// <summary>
        /// The languages that have a strings file.
        /// </summary>
        public static List<string> GetAvailableLanguages()
        {
            return Directory.GetFiles(AppSettingsHelper.ShippedDataFolder, StringsPrefix + "*.txt")
                .Select(path => Path.GetFileNameWithoutExtension(path).Substring(StringsPrefix.Length)).OrderBy(l => l).ToList();
        }

        /// <summary>
        /// Shows the texts in another language from now on.
        /// </summary>
        public static void SetLanguage(string language)
        {
            LoadLanguage(language);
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
            string path = Path.Combine(AppSettingsHelper.ShippedDataFolder, StringsPrefix + language + ".txt");
            // A missing file leaves the table empty, so every key shows as itself, yet the
            // language is still recorded as current.
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int tab = line.IndexOf('\t');
                    // A line needs a non-empty key before the tab and text after it. Otherwise the
                    // line is skipped. Of repeated keys, the last one wins.
                    if (tab > 0 && tab < line.Length - 1)
                    {
                        texts[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                }
            }
            // The table is filled aside and swapped in whole, so readers see the old or the new
            // table, never a half-filled one.
            _texts = texts;
            _currentLanguage = language;
        }

        /// <summary>
        /// InvariantCulture's NumberFormat is read-only. The clone lets DecimalSeparator be set.
        /// </summary>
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
            // Every holder of NumberFmt shares this one instance, so the new separator applies to
            // them all at once.
            set { _numberFmt.NumberDecimalSeparator = value; }
        }
    }
}
