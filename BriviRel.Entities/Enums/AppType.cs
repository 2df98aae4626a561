using System.ComponentModel;

namespace BriviRel.Entities
{
    /// <summary>The app build; its number is sent to the server as the app id.</summary>
    public enum AppType
    {
        [Description("VALNEFEN")]
        VALNEFEN = 1,

        [Description("VMS")]
        VMS = 2,

        [Description("Moto")]
        Moto = 3,

        [Description("TramHanhTrinhXeMay")]
        TramHanhTrinhXeMay = 4,

        [Description("Driver")]
        Driver = 5,

        [Description("DRALAVO")]
        DRALAVO = 6,

        [Description("SyriLio")]
        SyriLio = 7
    }
}
