using System.ComponentModel;

namespace BriviRel.Entities.Enums
{
    /// <summary>
    /// The KPI ranks: 0 (excellent) to 5 (out of scale) as the server orders them; A to F and NaN
    /// label the economical chart's axis; Yellow and Red name the ranks whose rows are coloured.
    /// </summary>
    public enum KpiRank
    {
        [Description("Xuất sắc")]
        Excellent = 0,

        [Description("Rất tốt")]
        VeryGood = 1,

        [Description("Tốt")]
        Good = 2,

        [Description("Trung bình")]
        Neutral = 3,

        [Description("Kém")]
        Bad = 4,

        [Description("Ngoài thang")]
        Outside = 5,

        [Description("A")]
        A = 6,

        [Description("B")]
        B = 7,

        [Description("C")]
        C = 8,

        [Description("D")]
        D = 9,

        [Description("F")]
        F = 10,

        [Description("")]
        NaN = 11,

        [Description("Trung bình")]
        Yellow = 12,

        [Description("Kém")]
        Red = 13
    }

    /// <summary>The types of the KPI criteria.</summary>
    public enum EvaluationType
    {
        Safe = 1,
        Save = 2
    }

    /// <summary>The language ids the KPI requests send.</summary>
    public enum CultureLanguageIdEnum
    {
        Vi = 1,
        En = 2
    }
}
