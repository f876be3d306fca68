// The SimNet bus that the Welmelio stand-ins (Pegasus gateway, OP30 keypads) and the SimNet library
// stand-in report: read from SimNetBus.txt beside the program as it stands (tab-separated lines: node,
// keypad, source, time).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Welmelio.Pegasus
{
    internal static class SimNetBus
    {
        private static IEnumerable<string[]> AllLines
        {
            get
            {
                return File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SimNetBus.txt"))
                    .Where(line => line.Trim().Length > 0 && !line.StartsWith("#"))
                    .Select(line => line.Split('\t'));
            }
        }

        /// <summary>
        /// The fields after the kind of each line of a kind.
        /// </summary>
        public static IEnumerable<string[]> Lines(string kind)
        {
            return AllLines.Where(fields => fields[0] == kind).Select(fields => fields.Skip(1).ToArray());
        }

        /// <summary>
        /// The fields of this display's gateway (the "node" line).
        /// </summary>
        public static string[] Node
        {
            get { return Lines("node").Single(); }
        }
    }
}
