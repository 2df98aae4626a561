namespace BriviRel.Entities.Enums
{
    /// <summary>The language of the server's texts, as its LanguageID.</summary>
    public enum EnumCultureInfo
    {
        Vietnamese = 1,
        English = 2
    }
}
