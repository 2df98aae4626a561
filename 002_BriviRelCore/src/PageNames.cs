namespace BriviRel.Core
{
    /// <summary>The names the app's pages are registered under, for navigation.</summary>
    public static class PageNames
    {
        public const string BaseNavigationPage = "BaseNavigationPage";
        public const string ComboboxPage = "ComboboxPage";
        public const string HistorySwipeCardPage = "HistorySwipeCardPage";
    }
}
