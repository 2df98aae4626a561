namespace BriviRel.Core
{
    /// <summary>How strong a new password is; CannotUse when it breaks a rule.</summary>
    public enum PasswordScore
    {
        CannotUse = 0,
        Weak = 1,
        Medium = 2,
        Strong = 3
    }
}
