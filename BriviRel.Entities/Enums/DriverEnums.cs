namespace BriviRel.Entities.Enums
{
    /// <summary>What the company's drivers are listed by.</summary>
    public enum DriverOrderByEnum
    {
        ID = 0
    }

    public enum DriverSortOderEnum
    {
        ASC = 0,
        DESC = 1
    }

    /// <summary>The drivers' list of the multi-select combobox page (its answer carries the type back), as ComboboxType.Driver.</summary>
    public enum ComboboxTypeEnum
    {
        MultiDriver = 20
    }

    public enum ComboboxMultiSelectionType
    {
        Driver = 20
    }
}
