using System;

namespace BriviRel.Utilities
{
    /// <summary>Dates as the app shows them and as the servers count them.</summary>
    public static class DateTimeHelper
    {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>A date and time as "dd/MM/yyyy HH:mm:ss", the format of the app's DateTimeConverter.</summary>
        public static string FormatDateTime(this DateTime value) => value.ToString("dd/MM/yyyy HH:mm:ss");

        /// <summary>A time of day alone, as "HH:mm:ss".</summary>
        public static string FormatTime(this DateTime value) => value.ToString("HH:mm:ss");

        /// <summary>A date alone, as "dd/MM/yyyy".</summary>
        public static string FormatOnlyDate(DateTime value) => value.ToString("dd/MM/yyyy");

        /// <summary>Seconds since 1970-01-01 UTC of a local time.</summary>
        public static double DateTimeToUnixTimestamp(DateTime dateTime) => (dateTime.ToUniversalTime() - UnixEpoch).TotalSeconds;
    }
}
