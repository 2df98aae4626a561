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

        /// <summary>The picture that shows where a transport order's ticket number is printed.</summary>
        public static string UrlTicketCodeHelpDefault { get; set; } = "https://gps.brivirel.example/images/ticketcode-help.png";

        /// <summary>The picture shown for a photo not yet on the server.</summary>
        public static string UrlAvatarDefault { get; set; } = "https://gps.brivirel.example/images/avatar-default.png";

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

        /// <summary>The zoom a map shows a chosen point at.</summary>
        public static double Mapzoom { get; set; } = 15;

        /// <summary>The version of the map data (areas, their images) the app uses.</summary>
        public static int CurrentDataVersionID { get; set; } = 1;

        /// <summary>The options LibVLC starts with, separated by commas.</summary>
        public static string VLCParameters { get; set; } = "--no-osd,--no-video-title-show";

        /// <summary>Seconds between two checks of a camera's device while its stream has not started.</summary>
        public static int CameraStartDelay { get; set; } = 5;

        /// <summary>How many checks of the device before a stream that has not started is shown as failed.</summary>
        public static int CameraStartRepeatCount { get; set; } = 6;

        /// <summary>Milliseconds before a stream with sound is asked again once it plays.</summary>
        public static int CameraStartAutoDelay { get; set; } = 2000;

        /// <summary>How many camera channels may be watched at once.</summary>
        public static int ChannelCameraMaxCount { get; set; } = 8;
        /// <summary>How long a report's export message stays shown.</summary>
        public static int ConfigCountMinutesShowMessageReport { get; set; } = 5000;

        /// <summary>The fewest photos a delivery is saved with.</summary>
        public static int MinPhotoRequireForDelivery { get; set; } = 2;

        /// <summary>The most photos a delivery holds.</summary>
        public static int MaxPhotoRequireForDelivery { get; set; } = 3;

        /// <summary>The title an exported report's file takes until the report names it.</summary>
        public static string ConfigTitleDefaultReport { get; set; } = "Report";
    }
}
