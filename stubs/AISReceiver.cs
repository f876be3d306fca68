// Stand-in for the AIS receiver (the transponder on the NMEA 2000 / SimNet bus). It reports, as the
// receiver decodes them, the lines of AISTargets.txt: the own vessel (VDO), the other vessels (VDM) every
// few seconds, and each safety-related message (MSG) once. It computes nothing: range, bearing, CPA, TCPA,
// danger, filtering and sorting are the AIS handler's.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;

namespace Torrimex.Navsuite.Stubs
{
    /// <summary>
    /// A vessel report: the own vessel's (VDO) or another vessel's (VDM), as the receiver decodes it.
    /// </summary>
    /// <param name="ownVessel">True for the own vessel's report.</param>
    /// <param name="mmsi">The vessel's MMSI.</param>
    /// <param name="name">The vessel's name (empty when not yet received).</param>
    /// <param name="shipType">The AIS ship-and-cargo type code (ITU-R M.1371).</param>
    /// <param name="latitude">Latitude, degrees north.</param>
    /// <param name="longitude">Longitude, degrees east.</param>
    /// <param name="courseOverGround">Course over ground, degrees true.</param>
    /// <param name="speedOverGround">Speed over ground, knots.</param>
    public delegate void AISVesselReportedHandler(bool ownVessel, uint mmsi, string name, int shipType,
        double latitude, double longitude, double courseOverGround, double speedOverGround);

    /// <summary>
    /// A safety-related message received from a vessel.
    /// </summary>
    public delegate void AISSafetyMessageReportedHandler(uint mmsi, string text);

    /// <summary>
    /// The AIS receiver (stand-in: reports the lines of a file).
    /// </summary>
    public class AISReceiver : IDisposable
    {
        private const int ReportIntervalMs = 5000;

        private readonly string _targetsFile;
        private readonly HashSet<string> _messagesReported = new HashSet<string>();
        private Timer _timer;

        /// <summary>
        /// A receiver reporting what a file holds, one report a line, tab separated:
        /// "VDO|VDM, MMSI, name, type code, latitude, longitude, COG (deg), SOG (knots)" or "MSG, MMSI, text";
        /// lines beginning with # are comments.
        /// </summary>
        public AISReceiver(string targetsFile)
        {
            _targetsFile = targetsFile;
        }

        /// <summary>
        /// The targets file in the program's folder.
        /// </summary>
        public static string DefaultTargetsFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AISTargets.txt"); }
        }

        /// <summary>
        /// Raised for each vessel report.
        /// </summary>
        public event AISVesselReportedHandler VesselReported;

        /// <summary>
        /// Raised for each safety-related message, once.
        /// </summary>
        public event AISSafetyMessageReportedHandler SafetyMessageReported;

        /// <summary>
        /// Starts reporting, now and every few seconds, on a thread of its own.
        /// </summary>
        public void Start()
        {
            _timer = new Timer(state => ReportAll(), null, 0, ReportIntervalMs);
        }

        /// <summary>
        /// Reports the file's vessels, and its messages not reported before (nothing when there is no file).
        /// </summary>
        public void ReportAll()
        {
            if (!File.Exists(_targetsFile))
            {
                return;
            }
            lock (_messagesReported)
            {
                foreach (string line in File.ReadAllLines(_targetsFile))
                {
                    Report(line.Split('\t'), line);
                }
            }
        }

        private void Report(string[] fields, string line)
        {
            if (fields[0] == "MSG" && fields.Length > 2 && _messagesReported.Add(line) && SafetyMessageReported != null)
            {
                SafetyMessageReported(uint.Parse(fields[1]), fields[2]);
            }
            else if ((fields[0] == "VDO" || fields[0] == "VDM") && fields.Length > 7 && VesselReported != null)
            {
                VesselReported(fields[0] == "VDO", uint.Parse(fields[1]), fields[2], int.Parse(fields[3]), Number(fields[4]), Number(fields[5]), Number(fields[6]), Number(fields[7]));
            }
        }

        private static double Number(string text)
        {
            return double.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Stops reporting.
        /// </summary>
        public void Dispose()
        {
            if (_timer != null)
            {
                _timer.Dispose();
            }
        }
    }
}
