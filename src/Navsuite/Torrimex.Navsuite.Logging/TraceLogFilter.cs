using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace Torrimex.Navsuite.Logging
{
    /// <summary>
    /// Named trace filter: writes to the trace log (System.Diagnostics.Trace) the lines whose level its
    /// switch lets through. The switch of the same name in the configuration's system.diagnostics/switches
    /// sets the level.
    /// </summary>
    public class TraceLogFilter
    {
        private static readonly TraceLogFilter _default = new TraceLogFilter("Default", TraceLevel.Info);

        private readonly TraceSwitch _switch;

        /// <summary>
        /// Creates a filter whose level is configured under its name.
        /// </summary>
        /// <param name="name">Name of the filter, also the category of its lines.</param>
        /// <param name="defaultLevel">Level used when the configuration names none.</param>
        public TraceLogFilter(string name, TraceLevel defaultLevel)
        {
            _switch = new TraceSwitch(name, name, defaultLevel.ToString());
        }

        /// <summary>
        /// Writes the trace log to the file Trace.log of a folder too (the folder made where missing).
        /// </summary>
        public static void WriteToFolder(string folder)
        {
            Directory.CreateDirectory(folder);
            Trace.Listeners.Add(new TextWriterTraceListener(Path.Combine(folder, "Trace.log"), folder));
            Trace.AutoFlush = true;
        }

        /// <summary>
        /// The general-purpose filter.
        /// </summary>
        public static TraceLogFilter Default
        {
            get { return _default; }
        }

        /// <summary>
        /// Writes a formatted line when the filter's level lets the given level through.
        /// </summary>
        public void WriteLine(TraceLevel level, string format, params object[] args)
        {
            if (level != TraceLevel.Off && level <= _switch.Level)
            {
                Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, format, args), _switch.DisplayName + " " + level);
            }
        }

        /// <summary>
        /// Writes a formatted line at the Info level (the level of the general-purpose filter).
        /// </summary>
        public void WriteLine(string format, params object[] args)
        {
            WriteLine(TraceLevel.Info, format, args);
        }
    }
}
