namespace BriviRel.Utilities
{
    /// <summary>Tags of the pickers, as an enum (see ComboboxType): the company lookup's search type.</summary>
    public enum ComboboxTypes
    {
        CompanySearchType = 32
    }
}
