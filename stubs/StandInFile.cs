// Part of the stand-ins: reads the state files that some of them answer from (Cip.txt, Radar.txt),
// kept beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Torrimex.Navsuite.Stubs
{
    /// <summary>
    /// Reads the state file of a stand-in, kept beside the program: "key TAB value" lines, '#' comments.
    /// </summary>
    internal static class StandInFile
    {
        /// <summary>
        /// The values of a key, in file order; none where the file is missing.
        /// </summary>
        public static string[] Values(string fileName, string key)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
            IEnumerable<string[]> entries = File.Exists(path)
                ? File.ReadAllLines(path).Where(l => !l.StartsWith("#")).Select(l => l.Split(new[] { '\t' }, 2)).Where(e => e.Length == 2)
                : Enumerable.Empty<string[]>();
            return entries.Where(e => e[0] == key).Select(e => e[1].Trim()).ToArray();
        }

        /// <summary>
        /// The first value of a key, or null.
        /// </summary>
        public static string Value(string fileName, string key)
        {
            return Values(fileName, key).FirstOrDefault();
        }
    }
}
