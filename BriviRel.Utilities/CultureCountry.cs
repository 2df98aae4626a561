namespace BriviRel.Utilities
{
    /// <summary>The cultures the app is offered in; Settings.CurrentLanguage holds one of them.</summary>
    public static class CultureCountry
    {
        public const string Vietnamese = "vi-VN";

        public const string English = "en-US";
    }
}
