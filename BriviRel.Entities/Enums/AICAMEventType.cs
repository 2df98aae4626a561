/*
 * Names the behaviours the AI camera reports, each with a Vietnamese Description label; some names
 * share one number.
 */
using System.ComponentModel;

namespace BriviRel.Entities.Enums
{
    /// <summary>The driver behaviours the AI camera reports; 0: any. Some stand under two names.</summary>
    public enum AICAMEventType
    {
        [Description("Ngủ gật")]
        TiredDriving = 1,

        /// <summary>
        /// Shares value 1 with TiredDriving, so converting 1 back to a name may give either one;
        /// both carry the same label.
        /// </summary>
        [Description("Ngủ gật")]
        SleepyDriving = 1,

        [Description("Sử dụng điện thoại")]
        UsingMobilePhone = 2,

        [Description("Sử dụng điện thoại")]
        PhoneCalling = 2,

        [Description("Mất tập trung")]
        Distraction = 3,

        [Description("Hút thuốc")]
        Smoking = 4,

        [Description("Vi phạm tốc độ")]
        ViOlateSpeeding = 5,

        [Description("Không thắt dây an toàn")]
        NoSeatbelt = 6
    }
}
