using System.Diagnostics;
using System.Threading;
using Torrimex.Navsuite.Logging;

namespace Torrimex.Navsuite.Common
{
    /// <summary>
    /// Diagnostics: records the program's threads by id and name in the trace log.
    /// </summary>
    public static class ThreadMonitor
    {
        /// <summary>
        /// Names the thread (when it has no name yet) and writes its managed id and name to the trace log.
        /// </summary>
        public static void LogThreadID(Thread thread, string name)
        {
            if (thread.Name == null)
            {
                thread.Name = name;
            }
            TraceLogFilter.Default.WriteLine(TraceLevel.Info, "Thread {0} '{1}' started as {2}", thread.ManagedThreadId, thread.Name, name);
        }
    }
}
