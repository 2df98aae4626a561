using System;

namespace BriviRel.Entities
{
    /// <summary>The user keeps a weak or expired password instead of changing it.</summary>
    public class KeepOldPasswordRequest
    {
        public Guid UserID { get; set; }

        public bool IsKeepWeakPassword { get; set; }
    }
}
