namespace BriviRel.Entities.Enums
{
    /// <summary>Which end of a date range a calendar picks (the tags of ComboboxType.StartDate and EndDate).</summary>
    public enum PickerType
    {
        StartDate = 28,
        EndDate = 29
    }
}
