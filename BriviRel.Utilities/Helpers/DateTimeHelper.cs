using System;

namespace BriviRel.Utilities
{
    /// <summary>Dates as the app shows them.</summary>
    public static class DateTimeHelper
    {
        /// <summary>A date and time as "dd/MM/yyyy HH:mm:ss", the format of the app's DateTimeConverter.</summary>
        public static string FormatDateTime(DateTime value) => value.ToString("dd/MM/yyyy HH:mm:ss");

        /// <summary>A date alone, as "dd/MM/yyyy".</summary>
        public static string FormatOnlyDate(DateTime value) => value.ToString("dd/MM/yyyy");
    }
}
