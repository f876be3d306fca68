using System;
using System.Diagnostics;
using Torrimex.Navsuite.Logging;

namespace Torrimex.Toolkit.ExceptionManagement
{
    /// <summary>
    /// Central exception publisher: writes the exceptions the program handles to the trace log.
    /// </summary>
    public static class ExceptionManager
    {
        /// <summary>
        /// Publishes a handled exception (type, message and stack trace) at the Error level.
        /// </summary>
        public static void Publish(Exception ex)
        {
            TraceLogFilter.Default.WriteLine(TraceLevel.Error, "{0}", ex);
        }
    }
}
