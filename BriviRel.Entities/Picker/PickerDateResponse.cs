using System;

namespace BriviRel.Entities
{
    /// <summary>The date a picker gives back, and the picker type its caller sent, which says what the date is for.</summary>
    public class PickerDateResponse
    {
        public DateTime Value { get; set; }

        public int PickerType { get; set; }
    }
}
