// Stand-in for Torrimex's wrapper of the Windows time-zone API (the zones of the registry,
// GetTimeZoneInformation and SetTimeZoneInformation). The zones are the ones this machine knows
// (TimeZoneInfo); the zone set is kept in memory, so this machine's own zone is never changed.
using System;
using System.Linq;

namespace Torrimex.Navsuite.Common
{
    /// <summary>
    /// The Win32 TIME_ZONE_INFORMATION structure (the members used).
    /// </summary>
    public struct TIME_ZONE_INFORMATION
    {
        public string standardName;
        public string daylightName;
    }

    /// <summary>
    /// A time zone: its name, its offset from UTC and the names of its standard and daylight times.
    /// </summary>
    public class TimeZoneInformation
    {
        private static string _currentZoneName;
        private readonly TimeZoneInfo _zone;

        private TimeZoneInformation(TimeZoneInfo zone)
        {
            _zone = zone;
        }

        /// <summary>
        /// The name the zone is known by.
        /// </summary>
        public string Name
        {
            get { return _zone.Id; }
        }

        /// <summary>
        /// Minutes the zone's standard time is ahead of UTC.
        /// </summary>
        public int Bias
        {
            get { return (int)_zone.BaseUtcOffset.TotalMinutes; }
        }

        public string StandardName
        {
            get { return _zone.StandardName; }
        }

        public string DaylightName
        {
            get { return _zone.DaylightName; }
        }

        /// <summary>
        /// The zones the machine knows.
        /// </summary>
        public static TimeZoneInformation[] EnumZones()
        {
            return TimeZoneInfo.GetSystemTimeZones().Select(z => new TimeZoneInformation(z)).ToArray();
        }

        /// <summary>
        /// The zone last set, or the machine's zone when none was.
        /// </summary>
        public static TimeZoneInformation CurrentTimeZone
        {
            get { return new TimeZoneInformation(_currentZoneName == null ? TimeZoneInfo.Local : TimeZoneInfo.FindSystemTimeZoneById(_currentZoneName)); }
        }

        /// <summary>
        /// The structure of a zone, by its name.
        /// </summary>
        public static TIME_ZONE_INFORMATION GetTimeZoneInfo(string timeZoneName)
        {
            TimeZoneInfo zone = TimeZoneInfo.FindSystemTimeZoneById(timeZoneName);
            return new TIME_ZONE_INFORMATION { standardName = zone.StandardName, daylightName = zone.DaylightName };
        }

        /// <summary>
        /// Sets the current zone (SetTimeZoneInformation); kept in memory.
        /// </summary>
        public static void SetCurrentTimeZone(string timeZoneName)
        {
            TimeZoneInfo.FindSystemTimeZoneById(timeZoneName);
            _currentZoneName = timeZoneName;
        }
    }
}
