using System;
using System.Text.RegularExpressions;

namespace Torrimex.Navsuite.MSIMetaData
{
    /// <summary>
    /// Which installer may go over the running software, whose version the environment variable
    /// RUNTIMEOEMREV holds (e.g. "2.1.30"). An image installer (NSImage.msi) puts the whole software
    /// on afresh: any version not older than the running one. An upgrade installer (NSUpgrade.msi) changes
    /// the software of its own major version only: one of the running major version, not older than the
    /// running one. Where the running version is not known, either may go over it.
    /// </summary>
    public static class InstallHelper
    {
        /// <summary>
        /// The upgrade installer's version is newer than the image installer's.
        /// </summary>
        public static bool IsNSUpgradeNewerThanNSImage(int uMajor, int uMinor, int uBuild, int iMajor, int iMinor, int iBuild)
        {
            return new Version(uMajor, uMinor, uBuild) > new Version(iMajor, iMinor, iBuild);
        }

        /// <summary>
        /// An image installer of this version may go over the running software.
        /// </summary>
        public static bool CanInstallNSImageMsi(int major, int minor, int build)
        {
            Version running = RunningVersion;
            return running == null || new Version(major, minor, build) >= running;
        }

        /// <summary>
        /// An upgrade installer of this version may go over the running software.
        /// </summary>
        public static bool CanInstallNSUpgradeMsi(int major, int minor, int build)
        {
            Version running = RunningVersion;
            return running == null || (major == running.Major && new Version(major, minor, build) >= running);
        }

        private static Version RunningVersion
        {
            get
            {
                Match match = Regex.Match(Environment.GetEnvironmentVariable("RUNTIMEOEMREV") ?? string.Empty, @"(\d+)\.(\d+)\.(\d+)");
                return match.Success ? new Version(int.Parse(match.Groups[1].Value), int.Parse(match.Groups[2].Value), int.Parse(match.Groups[3].Value)) : null;
            }
        }
    }
}
