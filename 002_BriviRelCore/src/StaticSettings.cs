namespace BriviRel.Core
{
    /// <summary>The state of the running session, kept in memory only.</summary>
    public static class StaticSettings
    {
        public static string SystemName { get; set; }
    }
}
