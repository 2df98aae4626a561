using System.ComponentModel;

namespace BriviRel.Entities.Enums
{
    /// <summary>
    /// The support categories the app treats apart; the description is the category's code. A
    /// plain request (Request) offers the vehicles of a request without conditions, so the two share a code.
    /// </summary>
    public enum SupportCategoryEnum
    {
        [Description("YCHT")]
        Request,

        [Description("GOPY")]
        Suggestions,

        [Description("BAOHANH")]
        Warranty,

        [Description("SUAGHE")]
        FixSeat,

        [Description("KHOAXE")]
        LockCar,

        [Description("HOTLINE")]
        CallHotLine,

        [Description("DOIBIEN")]
        DoiBien,

        [Description("TKBSX")]
        ThongKeBienSoXe,

        [Description("MATGPS")]
        GPSLost,

        [Description("QUATOC")]
        OverSpeed,

        [Description("CODIEUKIEN")]
        ConditionalRequest,

        [Description("NGU")]
        Sleep,

        [Description("YCHT")]
        NotConditionalRequest,

        [Description("DIEN")]
        Electricity,

        [Description("MOITRUONG")]
        VehicleNoEnvironment
    }
}
