namespace BriviRel.Core.Helpers
{
    /// <summary>The signed-in user's own settings of the app.</summary>
    public static class MobileUserSettingHelper
    {
        /// <summary>Whether the map groups nearby vehicles (the OnlinePage tab) or shows each (OnlinePageNoCluster).</summary>
        public static bool EnableShowCluster { get; set; }
    }
}
