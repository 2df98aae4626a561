using BriviRel.Entities;
using Prism.Events;

namespace BriviRel.Core
{
    /// <summary>The day chosen in the date picker (SelectDateCalendar).</summary>
    public class SelectDateEvent : PubSubEvent<PickerDateResponse> { }
}
