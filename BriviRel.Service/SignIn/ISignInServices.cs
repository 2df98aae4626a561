using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>Codes sent by SMS: to reset a forgotten password, and to sign in by phone number.</summary>
    public interface IVerifyCodeService
    {
        /// <summary>Sends a code to the user's phone; null when the server gave no answer.</summary>
        Task<SendCodeResponse> SendCodeForgotPassword(ForgotPasswordRequest request);

        /// <summary>Checks the code sent for a forgotten password; null when the server gave no answer.</summary>
        Task<VerifyCodeResponse> CheckVerifyCodeForgotPassword(VerifyCodeRequest request);

        /// <summary>Sends a one-time code to sign in by phone number; null when the server gave no answer.</summary>
        Task<SendCodeResponse> SendOtpLogin(string phoneNumber);

        /// <summary>Signs in with the one-time code; null when the server gave no answer.</summary>
        Task<LoginResponse> LoginByOtp(VerifyCodeRequest request);
    }

    /// <summary>The languages the app is offered in.</summary>
    public interface ILanguageService
    {
        Task<List<LanguageRespone>> GetAllLanguageType();
    }

    /// <summary>Requests for a sales consultation, and the lists its form chooses from.</summary>
    public interface IRegisterConsultService
    {
        Task<List<ComboboxResponse>> GetCountryCodes();

        Task<List<ComboboxResponse>> GetProvinces(int countryKey);

        Task<List<ComboboxResponse>> GetTransportTypes();

        /// <summary>False when refused or not answered.</summary>
        Task<bool> RegisterConsult(RegisterConsultRequest request);
    }

    /// <summary>The notices shown at and after sign-in.</summary>
    public interface ILoginNotificationService
    {
        /// <summary>The user's unread notices; null when the server gave no answer.</summary>
        Task<List<NotificationRespone>> GetNotificationsLogin(Guid userId);

        /// <summary>False when refused or not answered.</summary>
        Task<bool> MarkRead(NotificationReadRequest request);
    }
}
