namespace BriviRel.Utilities
{
    /// <summary>The language id the server takes for the names it gives (LanguageID).</summary>
    public enum LanguageType
    {
        Vietnamese = 1,

        English = 2
    }
}
