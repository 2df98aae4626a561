namespace BriviRel.Core.Helpers
{
    /// <summary>The counts of new notices per report, shown until the report is opened.</summary>
    public static class SyncNotificationHelper
    {
        /// <summary>New stop notices; the stop report sets it back to 0 when it opens.</summary>
        public static int StopParking { get; set; }
    }
}
