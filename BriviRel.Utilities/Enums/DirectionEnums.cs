using System.ComponentModel;

namespace BriviRel.Utilities
{
    /// <summary>How finely the directions give the route's roads.</summary>
    public enum GranularityEnums
    {
        [Description("Theo ngày")]
        Day = 1,

        [Description("Chi tiết")]
        Detail = 2
    }
}

namespace BriviRel.Utilities.Enums
{
    /// <summary>The kinds of pins the directions draw: the start, the destination, a toll station.</summary>
    public enum PinTagType
    {
        [Description("Orginal")]
        Orginal,

        [Description("Destination")]
        Destination,

        [Description("BOT")]
        BOT
    }
}
