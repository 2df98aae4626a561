using BriviRel.Core.Resources;

namespace BriviRel.Core.Helpers
{
    /// <summary>
    /// Named texts read by code that uses i18n.X instead of a key.
    /// </summary>
    public static class i18n
    {
        /// <summary>
        /// Title format of the speeding report; {0} is the unit name.
        /// </summary>
        public static string SpeedOverReportFormat
        {
            get
            {
                return MobileResource.Get("SpeedOversReport_Label_TilePage");
            }
        }

        public static string Copy
        {
            get
            {
                return MobileResource.Get("Common_Label_Copy");
            }
        }

        public static string Cancel
        {
            get
            {
                return MobileResource.Get("Common_Button_Cancel");
            }
        }
    }
}
