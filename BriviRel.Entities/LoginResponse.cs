using System;
using System.Collections.Generic;

namespace BriviRel.Entities
{
    /// <summary>The signed-in user, as the server answers a sign-in; the app keeps it as the current user.</summary>
    public class LoginResponse
    {
        /// <summary>Whether the sign-in succeeded; the user's fields are filled only on success.</summary>
        public LoginStatus Status { get; set; }

        /// <summary>The string-table key of the message to show when the sign-in failed.</summary>
        public string MessageKey { get; set; }

        public Guid UserId { get; set; }

        public string UserName { get; set; }

        public string FullName { get; set; }

        public string PhoneNumber { get; set; }

        public string AvatarUrl { get; set; }

        public int CompanyId { get; set; }

        public int XNCode { get; set; }

        public int CompanyType { get; set; }

        public UserType UserType { get; set; }

        public PasswordResultTypes PasswordResult { get; set; }

        public ValidateStrength ValidateStrength { get; set; }

        public List<int> Permissions { get; set; } = new List<int>();

        /// <summary>The settings of the company whose vehicles the user sees.</summary>
        public List<CompanyConfiguration> CompanyConfigurations { get; set; } = new List<CompanyConfiguration>();
    }

    /// <summary>How the server answered a sign-in.</summary>
    public enum LoginStatus
    {
        Success = 0,
        WrongUserNameOrPassword = 1,
        RefusedByIp = 2
    }

    public enum UserType
    {
        User = 0,
        Driver = 1,

        /// <summary>A user who works across companies: like a partner, picks the company to see.</summary>
        SpecialUser = 2
    }

    /// <summary>The kind of the user's company.</summary>
    public enum CompanyType
    {
        /// <summary>A company that follows its own vehicles.</summary>
        EndUser = 1,

        /// <summary>A partner that serves client companies and switches between them.</summary>
        Partner = 2,

        /// <summary>The company administering the others.</summary>
        Admin = 3,

        /// <summary>A company following its own vehicles, with the right to see its member companies.</summary>
        EndUserWithPermission = 4
    }

    /// <summary>What the server found of the password at sign-in.</summary>
    public enum PasswordResultTypes
    {
        Valid = 0,
        WeakPassword = 1,
        ExpiredPassword = 2
    }

    /// <summary>How strong a new password must be.</summary>
    public enum ValidateStrength
    {
        Normal = 0,
        Strength = 1
    }
}
