namespace BriviRel.Core
{
    /// <summary>The names the app's pages are registered under, as the view models navigate to them.</summary>
    public static class PageNames
    {
        public const string BaseNavigationPage = "BaseNavigationPage";

        public const string ComboboxPage = "ComboboxPage";

        public const string SelectDateCalendar = "SelectDateCalendar";

        public const string SelectDateTimeCalendar = "SelectDateTimeCalendar";

        public const string MaintenanceSelectPage = "MaintenanceSelectPage";

        public const string MaintenanceUpdatePage = "MaintenanceUpdatePage";

        public const string HistorySwipeCardPage = "HistorySwipeCardPage";
    }
}
