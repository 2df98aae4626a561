namespace BriviRel.Entities
{
    /// <summary>A new password for an account whose password was forgotten.</summary>
    public class ChangePasswordForgotRequest
    {
        public string UserName { get; set; }

        public string NewPassword { get; set; }

        /// <summary>The user accepted a weak new password.</summary>
        public bool IsUseWeakPassword { get; set; }
    }
}
