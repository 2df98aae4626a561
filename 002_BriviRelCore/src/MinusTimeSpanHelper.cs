using System;
using BriviRel.Utilities;

namespace BriviRel.Core
{
    /// <summary>A summed duration as the report grids' totals show it.</summary>
    public static class MinusTimeSpanHelper
    {
        /// <summary>The span as total hours "HH:mm:ss", with a minus sign when it is negative.</summary>
        public static string MinusTimeSpan(TimeSpan time) => (time < TimeSpan.Zero ? "-" : string.Empty) + DateTimeHelper.FormatTimeSpan24h(time.Duration());
    }
}
