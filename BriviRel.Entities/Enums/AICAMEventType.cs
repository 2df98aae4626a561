using System.ComponentModel;

namespace BriviRel.Entities.Enums
{
    /// <summary>The driver behaviours the AI camera reports; 0: any.</summary>
    public enum AICAMEventType
    {
        [Description("Ngủ gật")]
        TiredDriving = 1,

        [Description("Sử dụng điện thoại")]
        UsingMobilePhone = 2,

        [Description("Mất tập trung")]
        Distraction = 3,

        [Description("Hút thuốc")]
        Smoking = 4
    }
}
