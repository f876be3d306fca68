// Stand-ins for Torrimex's wrappers of Windows calls: SystemName (kernel32 SetComputerName),
// ShutdownHelper (ExitWindowsEx restart), SystemAudio (the master volume), WindowOperations (user32
// SetWindowPos) and SystemClock (kernel32 GetSystemTime, SetSystemTime). None changes this machine: a
// name is only checked, the volume is kept in memory, a window placement is accepted, the clock is this
// machine's plus a correction kept in SystemClock.txt beside the program, and a restart of the machine
// ends this program instead.

using System;
using System.Globalization;
using System.IO;
using Torrimex.Navsuite.Stubs;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common
{
    /// <summary>
    /// The computer's NetBIOS name (stand-in: the name is checked as Windows checks it, not set).
    /// </summary>
    public static class SystemName
    {
        /// <summary>
        /// Sets the computer name taken at the next start; false where Windows refuses the name
        /// (empty, longer than 15 characters, or with a character a NetBIOS name may not have).
        /// </summary>
        public static bool SetBIOSNAME(string name)
        {
            if (string.IsNullOrEmpty(name) || name.Length > 15 || name.IndexOfAny("\\/:*?\"<>|. ".ToCharArray()) >= 0)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Restarts the computer (stand-in: ends this program).
    /// </summary>
    public static class ShutdownHelper
    {
        /// <summary>
        /// Restarts the computer: here, ends this program.
        /// </summary>
        public static void Restart()
        {
            Application.Exit();
        }
    }

    /// <summary>
    /// The computer's master volume (stand-in: kept in memory).
    /// </summary>
    public static class SystemAudio
    {
        /// <summary>
        /// The master volume, in percent.
        /// </summary>
        public static float VolumePercent { get; set; } = 50f;
    }

    /// <summary>
    /// The computer's clock (stand-in: this machine's clock plus a correction that outlasts a restart).
    /// </summary>
    public static class SystemClock
    {
        private const string StateFile = "SystemClock.txt";

        private static TimeSpan _correction = TimeSpan.Parse(StandInFile.Value(StateFile, "Correction") ?? "0", CultureInfo.InvariantCulture);

        /// <summary>
        /// The clock's time, UTC.
        /// </summary>
        public static DateTime UtcNow
        {
            get { return DateTime.UtcNow + _correction; }
        }

        /// <summary>
        /// Sets the clock (UTC).
        /// </summary>
        public static void SetUtc(DateTime utc)
        {
            _correction = utc - DateTime.UtcNow;
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, StateFile), "Correction\t" + _correction.ToString("c", CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Window placement of other programs' windows (stand-in: there are none here; a request is accepted).
    /// </summary>
    public static class WindowOperations
    {
        /// <summary>Keeps the window's size.</summary>
        public const uint SWP_NOSIZE = 0x0001;

        /// <summary>Keeps the window's position.</summary>
        public const uint SWP_NOMOVE = 0x0002;

        /// <summary>Puts the window above all windows that are not topmost.</summary>
        public static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);

        /// <summary>
        /// Places a window in the Z order (and moves or sizes it unless the flags say not to).
        /// </summary>
        public static bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags)
        {
            return true;
        }
    }
}
