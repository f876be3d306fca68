// Stand-ins for the C-Map chart database and C-Map licence service helpers. No chart database is
// installed on this machine, and the licence service cannot be had: it always refuses.

using System;

namespace Torrimex.Navsuite.CMapHelper
{
    /// <summary>
    /// The C-Map chart database (stand-in: none is installed).
    /// </summary>
    public static class CMAPDatabaseHelper
    {
        /// <summary>
        /// The version of the installed chart database; null, none being installed.
        /// </summary>
        public static string GetDataBaseVersion()
        {
            return null;
        }
    }

    /// <summary>
    /// The C-Map licence service (stand-in: it refuses every request).
    /// </summary>
    public static class CMapServicePropertyHelper
    {
        /// <summary>
        /// The licence server's name; the service refuses to tell.
        /// </summary>
        public static string LicenseServer
        {
            get { throw new InvalidOperationException("The C-Map licence service refused the connection."); }
        }

        /// <summary>
        /// The licence service answers: never.
        /// </summary>
        public static bool IsServerAlive
        {
            get { return false; }
        }

        /// <summary>
        /// Licences free to take: none.
        /// </summary>
        public static int AvailableLicenses
        {
            get { return 0; }
        }

        /// <summary>
        /// Licences the service holds: none.
        /// </summary>
        public static int TotalLicenses
        {
            get { return 0; }
        }
    }
}
