using System;

namespace BriviRel.Entities
{
    /// <summary>A request for a code by SMS, to reset a forgotten password.</summary>
    public class ForgotPasswordRequest
    {
        public string UserName { get; set; }

        public string PhoneNumber { get; set; }
    }

    /// <summary>The code asked for: whether it was sent, why not, and for how many seconds it holds.</summary>
    public class SendCodeResponse
    {
        public bool Success { get; set; }

        /// <summary>The string-table key of the message to show when no code was sent.</summary>
        public string MessageKey { get; set; }

        public int SecondsValid { get; set; }
    }

    /// <summary>A code received by SMS, checked for a user name (forgot password) or a phone number (OTP sign-in).</summary>
    public class VerifyCodeRequest
    {
        public string UserName { get; set; }

        public string PhoneNumber { get; set; }

        public string Code { get; set; }

        public int AppID { get; set; }

        public string FirebaseToken { get; set; }
    }

    /// <summary>The code checked: whether it holds, and the strength a new password must have.</summary>
    public class VerifyCodeResponse
    {
        public bool Success { get; set; }

        public string MessageKey { get; set; }

        public ValidateStrength ValidateStrength { get; set; }
    }

    /// <summary>A language the app is offered in.</summary>
    public class LanguageRespone
    {
        /// <summary>The culture, a CultureCountry value such as "vi-VN".</summary>
        public string CodeName { get; set; }

        public string Description { get; set; }

        public string Icon { get; set; }
    }

    /// <summary>A request for a sales consultation.</summary>
    public class RegisterConsultRequest
    {
        public string FullName { get; set; }

        public string CountryCode { get; set; }

        public string PhoneNumber { get; set; }

        public int TransportTypeID { get; set; }

        public int ProvinceID { get; set; }

        public string Content { get; set; }

        public int AppID { get; set; }
    }

    /// <summary>When a notice is shown: as the user signs in, or over the main page after.</summary>
    public enum NotificationShowType
    {
        WhenLogin = 0,
        AfterLogin = 1
    }

    /// <summary>A notice for the signed-in user.</summary>
    public class NotificationRespone
    {
        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary>The notice as HTML.</summary>
        public string Content { get; set; }

        public NotificationShowType ShowType { get; set; }

        /// <summary>Whether the user may skip it (it shows again at the next sign-in).</summary>
        public bool IsAllowClose { get; set; }

        /// <summary>In the notices list: its title, its first lines and the icon of the app that sent it.</summary>
        public string Title { get; set; }

        public string SubBody { get; set; }

        public string LinkIconApp { get; set; }

        public bool IsRead { get; set; }

        public DateTime CreatedDate { get; set; }

        /// <summary>The address of the attached file; empty when there is none.</summary>
        public string FileAttach { get; set; }
    }

    /// <summary>The user has read a notice: it is not shown again.</summary>
    public class NotificationReadRequest
    {
        public Guid UserId { get; set; }

        public int NotificationId { get; set; }
    }
}
