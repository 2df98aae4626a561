/*
 * Holds four thin services over the sign-in screens' endpoints, each call wrapped in TryCallAsync
 * from ServiceBase. They cover SMS codes for a forgotten password and for sign-in, the language
 * list, the consultation form with its lists, and the notices shown at sign-in. Lists and reads go
 * as GETs. Requests with a body are posted as given, except the one-time code, whose body is built
 * here.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>Codes sent by SMS, through the API.</summary>
    public class VerifyCodeService : ServiceBase, IVerifyCodeService
    {
        public Task<SendCodeResponse> SendCodeForgotPassword(ForgotPasswordRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<ForgotPasswordRequest, SendCodeResponse>("api/verifycode/forgotpassword", request));
        }

        public Task<VerifyCodeResponse> CheckVerifyCodeForgotPassword(VerifyCodeRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<VerifyCodeRequest, VerifyCodeResponse>("api/verifycode/checkforgotpassword", request));
        }

        public Task<SendCodeResponse> SendOtpLogin(string phoneNumber)
        {
            // Only PhoneNumber is set on the request, and its other properties keep their
            // defaults. The same request type carries the code when checking a reset or when
            // signing in.
            return TryCallAsync(() => RequestProvider.PostAsync<VerifyCodeRequest, SendCodeResponse>("api/verifycode/otplogin", new VerifyCodeRequest { PhoneNumber = phoneNumber }));
        }

        public Task<LoginResponse> LoginByOtp(VerifyCodeRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<VerifyCodeRequest, LoginResponse>("api/verifycode/loginbyotp", request));
        }
    }

    /// <summary>The languages, through the API.</summary>
    public class LanguageService : ServiceBase, ILanguageService
    {
        public Task<List<LanguageRespone>> GetAllLanguageType()
        {
            return TryCallAsync(() => RequestProvider.GetAsync<List<LanguageRespone>>("api/language/all"));
        }
    }

    /// <summary>Consultation requests and their lists, through the API.</summary>
    public class RegisterConsultService : ServiceBase, IRegisterConsultService
    {
        public Task<List<ComboboxResponse>> GetCountryCodes()
        {
            return TryCallAsync(() => RequestProvider.GetAsync<List<ComboboxResponse>>("api/consult/countrycodes"));
        }

        public Task<List<ComboboxResponse>> GetProvinces(int countryKey)
        {
            // The country key goes into the query as a number, so the provinces are fetched for
            // each country picked.
            return TryCallAsync(() => RequestProvider.GetAsync<List<ComboboxResponse>>($"api/consult/provinces?countryKey={countryKey}"));
        }

        public Task<List<ComboboxResponse>> GetTransportTypes()
        {
            return TryCallAsync(() => RequestProvider.GetAsync<List<ComboboxResponse>>("api/consult/transporttypes"));
        }

        public Task<bool> RegisterConsult(RegisterConsultRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<RegisterConsultRequest, bool>("api/consult/register", request));
        }
    }

    /// <summary>The sign-in notices, through the API.</summary>
    public class LoginNotificationService : ServiceBase, ILoginNotificationService
    {
        public Task<List<NotificationRespone>> GetNotificationsLogin(Guid userId)
        {
            // The user's Guid is written in its default hyphenated form.
            return TryCallAsync(() => RequestProvider.GetAsync<List<NotificationRespone>>($"api/notification/login?userId={userId}"));
        }

        public Task<bool> MarkRead(NotificationReadRequest request)
        {
            // Posts to api/notification/read with its own request type, not to the inbox read
            // address that NotificationService uses.
            return TryCallAsync(() => RequestProvider.PostAsync<NotificationReadRequest, bool>("api/notification/read", request));
        }
    }
}
