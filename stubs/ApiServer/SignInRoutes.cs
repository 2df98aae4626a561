// Stand-in of the fleet server: what the sign-in screens ask besides sign-in itself: codes by SMS
// (forgotten password, sign-in by phone number), languages, consultation requests and their lists,
// and the notices shown at sign-in. Its data is seeded from signin-seed.json; the SMS it sends are
// kept in an outbox that a test reads as the user's phone.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    /// <summary>api/verifycode/*, api/language/*, api/consult/*, api/notification/*, api/sms/outbox.</summary>
    public static class SignInRoutes
    {
        public record VerifyCodeRequest(string UserName, string PhoneNumber, string Code, int AppID, string FirebaseToken);

        public record ForgotPasswordRequest(string UserName, string PhoneNumber);

        public record RegisterConsultRequest(string FullName, string CountryCode, string PhoneNumber, int TransportTypeID, int ProvinceID, string Content, int AppID);

        public record NotificationReadRequest(Guid UserId, int NotificationId);

        public static void Map(WebApplication app, FleetStore store)
        {
            var data = SignInStore.Load();

            app.MapPost("/api/verifycode/forgotpassword", (ForgotPasswordRequest request) =>
            {
                lock (store)
                {
                    var user = store.FindUser(request.UserName);
                    if (user == null || user.PhoneNumber != request.PhoneNumber?.Trim())
                    {
                        return new { Success = false, MessageKey = "ForgotPassword_Message_AccountPhoneNotMatch", SecondsValid = 0 };
                    }
                    data.Send(user.PhoneNumber, "forgot:" + user.UserName);
                    return new { Success = true, MessageKey = (string)null, data.SecondsValid };
                }
            });

            app.MapPost("/api/verifycode/checkforgotpassword", (VerifyCodeRequest request) =>
            {
                lock (store)
                {
                    var user = store.FindUser(request.UserName);
                    if (user == null || !data.Check("forgot:" + user.UserName, request.Code))
                    {
                        return new { Success = false, MessageKey = "VerifyCodeMS_Message_CodeInvalid", ValidateStrength = 0 };
                    }
                    var company = store.Companies.First(x => x.CompanyId == user.CompanyId);
                    return new { Success = true, MessageKey = (string)null, company.ValidateStrength };
                }
            });

            app.MapPost("/api/verifycode/otplogin", (VerifyCodeRequest request) =>
            {
                lock (store)
                {
                    var user = store.Users.FirstOrDefault(x => x.PhoneNumber == request.PhoneNumber?.Trim());
                    if (user == null)
                    {
                        return new { Success = false, MessageKey = "Login_Message_PhoneNotRegistered", SecondsValid = 0 };
                    }
                    data.Send(user.PhoneNumber, "otp:" + user.PhoneNumber);
                    return new { Success = true, MessageKey = (string)null, data.SecondsValid };
                }
            });

            app.MapPost("/api/verifycode/loginbyotp", (VerifyCodeRequest request) =>
            {
                lock (store)
                {
                    var user = store.Users.FirstOrDefault(x => x.PhoneNumber == request.PhoneNumber?.Trim());
                    if (user == null || !data.Check("otp:" + user.PhoneNumber, request.Code))
                    {
                        return (object)new { Status = 1, MessageKey = "VerifyCodeMS_Message_CodeInvalid" };
                    }
                    user.FirebaseToken = request.FirebaseToken;
                    var company = store.Companies.First(x => x.CompanyId == user.CompanyId);
                    return new
                    {
                        Status = 0,
                        user.UserId,
                        user.UserName,
                        user.FullName,
                        user.PhoneNumber,
                        company.CompanyId,
                        XNCode = company.XnCode,
                        company.CompanyType,
                        user.UserType,
                        PasswordResult = 0,
                        company.ValidateStrength,
                        user.Permissions
                    };
                }
            });

            app.MapGet("/api/sms/outbox", (string phoneNumber) =>
            {
                lock (store)
                {
                    return data.Outbox.LastOrDefault(x => x.PhoneNumber == phoneNumber)?.Code;
                }
            });

            app.MapGet("/api/language/all", () => data.Languages);

            app.MapGet("/api/consult/countrycodes", () => data.CountryCodes);

            app.MapGet("/api/consult/provinces", (int countryKey) => data.Provinces.Where(x => x.CountryKey == countryKey).Select(x => new { x.Key, x.Value }));

            app.MapGet("/api/consult/transporttypes", () => data.TransportTypes);

            app.MapPost("/api/consult/register", (RegisterConsultRequest request) =>
            {
                lock (store)
                {
                    if (string.IsNullOrWhiteSpace(request.FullName) || string.IsNullOrWhiteSpace(request.PhoneNumber)
                        || !data.CountryCodes.Any(x => x.Value == request.CountryCode))
                    {
                        return false;
                    }
                    data.ConsultRequests.Add(request);
                    return true;
                }
            });

            app.MapGet("/api/consult/requests", () =>
            {
                lock (store)
                {
                    return data.ConsultRequests.ToList();
                }
            });

            app.MapGet("/api/notification/login", (Guid userId) =>
            {
                lock (store)
                {
                    var user = store.Users.FirstOrDefault(x => x.UserId == userId);
                    return data.Notifications
                        .Where(x => user != null && x.UserNames.Contains(user.UserName) && !x.ReadBy.Contains(userId))
                        .Select(x => new { x.Id, x.Name, x.Content, x.ShowType, x.IsAllowClose })
                        .ToList();
                }
            });

            app.MapPost("/api/notification/read", (NotificationReadRequest request) =>
            {
                lock (store)
                {
                    var notification = data.Notifications.FirstOrDefault(x => x.Id == request.NotificationId);
                    if (notification == null || !store.Users.Any(x => x.UserId == request.UserId))
                    {
                        return false;
                    }
                    notification.ReadBy.Add(request.UserId);
                    return true;
                }
            });
        }
    }

    /// <summary>The sign-in screens' data and the codes sent; routes lock the FleetStore while they use it.</summary>
    public class SignInStore
    {
        public List<Language> Languages { get; set; } = new List<Language>();

        public List<Choice> CountryCodes { get; set; } = new List<Choice>();

        public List<Province> Provinces { get; set; } = new List<Province>();

        public List<Choice> TransportTypes { get; set; } = new List<Choice>();

        public int CodeSecondsValid { get; set; }

        public List<Notification> Notifications { get; set; } = new List<Notification>();

        public List<SignInRoutes.RegisterConsultRequest> ConsultRequests { get; } = new List<SignInRoutes.RegisterConsultRequest>();

        public List<Sms> Outbox { get; } = new List<Sms>();

        private readonly Dictionary<string, (string Code, DateTime Expires)> codes = new Dictionary<string, (string, DateTime)>();

        public int SecondsValid => CodeSecondsValid;

        public static SignInStore Load()
        {
            using var stream = typeof(SignInStore).Assembly.GetManifestResourceStream("ApiServer.signin-seed.json");
            return JsonSerializer.Deserialize<SignInStore>(stream, new JsonSerializerOptions(JsonSerializerDefaults.Web));
        }

        /// <summary>Sends a new six-digit code for the purpose by SMS; the earlier code for it no longer holds.</summary>
        public void Send(string phoneNumber, string purpose)
        {
            var code = RandomNumberGenerator.GetInt32(0, 1000000).ToString("D6");
            codes[purpose] = (code, DateTime.Now.AddSeconds(CodeSecondsValid));
            Outbox.Add(new Sms(phoneNumber, code));
        }

        /// <summary>Whether the code is the one last sent for the purpose and still holds; a good code is used up.</summary>
        public bool Check(string purpose, string code)
        {
            if (!codes.TryGetValue(purpose, out var sent) || sent.Code != code?.Trim() || sent.Expires < DateTime.Now)
            {
                return false;
            }
            codes.Remove(purpose);
            return true;
        }
    }

    public record Sms(string PhoneNumber, string Code);

    public class Language
    {
        public string CodeName { get; set; }

        public string Description { get; set; }

        public string Icon { get; set; }
    }

    public class Choice
    {
        public int Key { get; set; }

        public string Value { get; set; }
    }

    public class Province : Choice
    {
        public int CountryKey { get; set; }
    }

    public class Notification
    {
        public int Id { get; set; }

        /// <summary>The users it is for.</summary>
        public List<string> UserNames { get; set; } = new List<string>();

        public string Name { get; set; }

        public string Content { get; set; }

        /// <summary>0: at sign-in, 1: over the main page after.</summary>
        public int ShowType { get; set; }

        public bool IsAllowClose { get; set; }

        public HashSet<Guid> ReadBy { get; } = new HashSet<Guid>();
    }
}
