namespace BriviRel.Utilities
{
    /// <summary>Tags of the date picker's questions (PickerType): the maintenance visit's date; its items' next dates are tagged 2, 3...</summary>
    public enum CalendarPickerType
    {
        Maintenance = 1
    }
}
