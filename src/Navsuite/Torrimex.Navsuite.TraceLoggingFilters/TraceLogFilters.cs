using System.Diagnostics;
using Torrimex.Navsuite.Logging;

namespace Torrimex.Navsuite.TraceLoggingFilters
{
    /// <summary>
    /// The named trace filters of the program's parts.
    /// </summary>
    public static class TraceLogFilters
    {
        private static readonly TraceLogFilter _simNetDataSources = new TraceLogFilter("SimNetDataSources", TraceLevel.Warning);
        private static readonly TraceLogFilter _simNetKeypads = new TraceLogFilter("SimNetKeypads", TraceLevel.Warning);
        private static readonly TraceLogFilter _systemTimeSettingMonitor = new TraceLogFilter("SystemTimeSettingMonitor", TraceLevel.Info);

        /// <summary>
        /// The SimNet data-source selection.
        /// </summary>
        public static TraceLogFilter SimNetDataSources
        {
            get { return _simNetDataSources; }
        }

        /// <summary>
        /// The SimNet (OP30) keypads.
        /// </summary>
        public static TraceLogFilter SimNetKeypads
        {
            get { return _simNetKeypads; }
        }

        /// <summary>
        /// The system time and time zone settings.
        /// </summary>
        public static TraceLogFilter SystemTimeSettingMonitor
        {
            get { return _systemTimeSettingMonitor; }
        }
    }
}
