namespace BriviRel.Core
{
    /// <summary>The app's settings that the server may change; these are their values.</summary>
    public static class MobileSettingHelper
    {
        /// <summary>The support hotline.</summary>
        public static string HotlineGps { get; set; } = "19001234";

        /// <summary>The support mail address.</summary>
        public static string EmailSupport { get; set; } = "support@brivirel.example";

        /// <summary>The web version of the app.</summary>
        public static string WebGps { get; set; } = "https://gps.brivirel.example";

        /// <summary>The characters that text boxes refuse, as shown to the user.</summary>
        public static string ConfigDangerousCharTextBox { get; set; } = "' \" < > / &";
    }
}
