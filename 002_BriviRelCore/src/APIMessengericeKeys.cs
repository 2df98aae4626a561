namespace BriviRel.Core
{
    /// <summary>The keys of the messages the view models send their pages through MessagingCenter.</summary>
    public static class APIMessengericeKeys
    {
        /// <summary>The transport-business report's export: its values, joined into the server's export link.</summary>
        public const string ExportBussinessReport = "ExportBussinessReport";
    }
}
