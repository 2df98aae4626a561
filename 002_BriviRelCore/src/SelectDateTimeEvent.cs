using BriviRel.Entities;
using Prism.Events;

namespace BriviRel.Core
{
    /// <summary>The day and time chosen in the date-time pickers (SelectDateTimeCalendar, SelectDateTimeCalendarPopup).</summary>
    public class SelectDateTimeEvent : PubSubEvent<PickerDateTimeResponse> { }
}
