using System;
using System.Diagnostics;
using Welmelio.Pegasus;

namespace Torrimex.Navsuite.Common.DateTimeProvider
{
    /// <summary>
    /// The program's clock: the display's clock, which is set to the reference time of the navigation
    /// sensors (the position source's time on the SimNet bus), and the program's time zone (the program's
    /// start sets the zone of its settings).
    /// </summary>
    public class NSDateTime
    {
        private static readonly object _instanceLock = new object();
        private static NSDateTime _instance;

        private DateTime? _referenceUtc;
        private readonly Stopwatch _sinceReference = new Stopwatch();

        private NSDateTime()
        {
            PegasusInterface.Instance.PositionTimeReceived += SetReferenceTime;
        }

        /// <summary>
        /// The clock of this process.
        /// </summary>
        public static NSDateTime Instance
        {
            get
            {
                lock (_instanceLock)
                {
                    return _instance ?? (_instance = new NSDateTime());
                }
            }
        }

        /// <summary>
        /// The program's UTC time.
        /// </summary>
        public DateTime UtcNow
        {
            get { return SystemClock.UtcNow; }
        }

        /// <summary>
        /// Seconds the program's clock is behind the reference time (0 while no reference was received).
        /// </summary>
        public double UtcError
        {
            get
            {
                return _referenceUtc.HasValue
                    ? Math.Round(((_referenceUtc.Value + _sinceReference.Elapsed) - UtcNow).TotalSeconds)
                    : 0;
            }
        }

        /// <summary>
        /// Takes a reference UTC time from a navigation sensor (e.g. a GPS fix).
        /// </summary>
        public void SetReferenceTime(DateTime referenceUtc)
        {
            _referenceUtc = referenceUtc;
            _sinceReference.Restart();
        }

        /// <summary>
        /// Sets the display's clock to the reference time.
        /// </summary>
        public void Sync()
        {
            SystemClock.SetUtc(UtcNow.AddSeconds(UtcError));
        }

        /// <summary>
        /// Makes a zone (by name) the program's time zone.
        /// </summary>
        public void SetSystemTimeZone(string timeZone)
        {
            TimeZoneInformation.SetCurrentTimeZone(timeZone);
        }
    }
}
