using BriviRel.Entities;

namespace BriviRel.Core
{
    /// <summary>The state of the running session, kept in memory only.</summary>
    public static class StaticSettings
    {
        public static string SystemName { get; set; }

        /// <summary>The signed-in user.</summary>
        public static LoginResponse User { get; set; }

        /// <summary>Forgets the session, at sign-out.</summary>
        public static void ClearStaticSettings()
        {
            User = null;
        }
    }
}
