using BriviRel.Entities;
using Prism.Events;

namespace BriviRel.Core
{
    /// <summary>The month chosen in the month picker (SelectMonthCalendar): its first day.</summary>
    public class SelectMonthEvent : PubSubEvent<PickerDateResponse> { }
}
