using System;

namespace BriviRel.Entities
{
    /// <summary>The date and time a picker gives back, and the picker type its caller sent, which says what it is for.</summary>
    public class PickerDateTimeResponse
    {
        public DateTime Value { get; set; }

        public short PickerType { get; set; }
    }
}
