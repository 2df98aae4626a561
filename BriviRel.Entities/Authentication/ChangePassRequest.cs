namespace BriviRel.Entities
{
    /// <summary>A change of the signed-in user's password.</summary>
    public class ChangePassRequest
    {
        public string UserName { get; set; }

        public string OldPassword { get; set; }

        public string NewPassword { get; set; }

        /// <summary>The user accepted a weak new password.</summary>
        public bool IsUseWeakPassword { get; set; }
    }
}
