using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using OpenMcdf;

namespace Torrimex.Navsuite.MSIMetaData
{
    /// <summary>
    /// Reads the version of an installer (.msi) from the Subject of its summary information: the
    /// property set in the stream "\u0005SummaryInformation" of the compound file, read with OpenMcdf.
    /// </summary>
    public static class MSIVersionRetriever
    {
        private const int SubjectPropertyId = 3;
        private const int StringType = 0x1E;

        /// <summary>
        /// The first "major.minor.build" in the installer's Subject; 0.0.0 where the installer is not a
        /// compound file or its Subject names no version.
        /// </summary>
        public static void GetMsiVersionFromSubjectSummaryInfo(string msiPath, out int major, out int minor, out int build)
        {
            Match match = Regex.Match(ReadSubject(msiPath) ?? string.Empty, @"(\d+)\.(\d+)\.(\d+)");
            major = match.Success ? int.Parse(match.Groups[1].Value) : 0;
            minor = match.Success ? int.Parse(match.Groups[2].Value) : 0;
            build = match.Success ? int.Parse(match.Groups[3].Value) : 0;
        }

        private static string ReadSubject(string msiPath)
        {
            byte[] data;
            try
            {
                using (RootStorage root = RootStorage.OpenRead(msiPath))
                using (CfbStream stream = root.OpenStream("\u0005SummaryInformation"))
                using (MemoryStream memory = new MemoryStream())
                {
                    stream.CopyTo(memory);
                    data = memory.ToArray();
                }
            }
            catch (Exception e) when (e is FileFormatException || e is FileNotFoundException || e is EndOfStreamException)
            {
                return null;
            }
            // Property set: header of 28 bytes, then the first section's format id (16 bytes) and offset;
            // the section: size, property count, then (id, offset) pairs; a string: type, size, bytes.
            int section = BitConverter.ToInt32(data, 44);
            int count = BitConverter.ToInt32(data, section + 4);
            for (int i = 0; i < count; i++)
            {
                int entry = section + 8 + 8 * i;
                int value = section + BitConverter.ToInt32(data, entry + 4);
                if (BitConverter.ToInt32(data, entry) == SubjectPropertyId && BitConverter.ToUInt16(data, value) == StringType)
                {
                    return Encoding.ASCII.GetString(data, value + 8, BitConverter.ToInt32(data, value + 4)).TrimEnd('\0');
                }
            }
            return null;
        }
    }
}
