namespace BriviRel.Core.Helpers
{
    /// <summary>The host's configuration of the sign-in rules.</summary>
    public static class HostConfigurationHelper
    {
        /// <summary>Seconds before the app signs out by itself after a password change.</summary>
        public static int AutoLogoutCountDown { get; set; } = 5;

        /// <summary>Passwords that may not be chosen, separated by commas.</summary>
        public static string PasswordBlacklist { get; set; } = PasswordHelper.PasswordBlaclist;
    }
}
