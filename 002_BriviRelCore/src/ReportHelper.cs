using System;

namespace BriviRel.Core
{
    /// <summary>Names of the report files the app exports.</summary>
    public static class ReportHelper
    {
        /// <summary>The Excel file name for a report title, stamped with the time of export: "Title_20240131_154500.xlsx".</summary>
        public static string GetFileName(string title)
        {
            return $"{title}_{DateTime.Now:yyyyMMdd_HHmmss}.xlsx";
        }
    }
}
