namespace BriviRel.Core
{
    /// <summary>The app's settings that the server may change; these are their values.</summary>
    public static class MobileSettingHelper
    {
        /// <summary>The support hotline.</summary>
        public static string HotlineGps { get; set; } = "19001234";

        /// <summary>How often (ms) the KPI overview asks for the driver's newest alert.</summary>
        public static double KpiDriverAlertRequestTime { get; set; } = 60000;

        /// <summary>The support mail address.</summary>
        public static string EmailSupport { get; set; } = "support@brivirel.example";

        /// <summary>The web version of the app.</summary>
        public static string WebGps { get; set; } = "https://gps.brivirel.example";

        /// <summary>The characters that text boxes refuse, as shown to the user.</summary>
        public static string ConfigDangerousCharTextBox { get; set; } = "' \" < > / &";

        /// <summary>Vehicles cut off for unpaid fees (message 3) are told apart from the others.</summary>
        public static bool IsUseVehicleDebtMoney { get; set; } = true;

        /// <summary>Support requests go to the issue pages (SupportIssuePage) rather than the older support pages.</summary>
        public static bool IsUseNewSupportIssue { get; set; } = true;

        /// <summary>Milliseconds between two address lookups of the vehicle list.</summary>
        public static double TimeCallAddress { get; set; } = 30000;

        /// <summary>The map zoom from which moving markers are animated.</summary>
        public static double MinZoomLevelGoogleMapToAnimation { get; set; } = 14;

        /// <summary>The version of the map data (areas, their images) the app uses.</summary>
        public static int CurrentDataVersionID { get; set; } = 1;
    }
}
