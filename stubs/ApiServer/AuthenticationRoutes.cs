// Stand-in of the fleet server: sign-in and password changes, checked against its users.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ApiServer
{
    /// <summary>api/authentication/*: sign-in, change, keep and reset of passwords.</summary>
    public static class AuthenticationRoutes
    {
        private const int PasswordValidDays = 90;

        public record LoginRequest(string UserName, string Password, int AppID, string FirebaseToken);

        public record ChangePassRequest(string UserName, string OldPassword, string NewPassword, bool IsUseWeakPassword);

        public record KeepOldPasswordRequest(Guid UserID, bool IsKeepWeakPassword);

        public record ChangePasswordForgotRequest(string UserName, string NewPassword, bool IsUseWeakPassword);

        public static void Map(WebApplication app, FleetStore store, VehicleManagementStore vehicles)
        {
            app.MapPost("/api/authentication/login", (LoginRequest request, HttpContext context) =>
            {
                lock (store)
                {
                    return Login(store, vehicles, request, context.Connection.RemoteIpAddress?.MapToIPv4().ToString());
                }
            });

            app.MapPost("/api/authentication/changepassword", (ChangePassRequest request) =>
            {
                lock (store)
                {
                    var user = store.FindUser(request.UserName);
                    if (user == null || user.Password != request.OldPassword || request.NewPassword == request.OldPassword)
                    {
                        return false;
                    }
                    return SetPassword(user, request.NewPassword, request.IsUseWeakPassword);
                }
            });

            app.MapPost("/api/authentication/keepoldpassword", (KeepOldPasswordRequest request) =>
            {
                lock (store)
                {
                    var user = store.Users.FirstOrDefault(x => x.UserId == request.UserID);
                    if (user == null)
                    {
                        return false;
                    }
                    if (request.IsKeepWeakPassword)
                    {
                        user.KeepWeakPassword = true;
                    }
                    else
                    {
                        user.PasswordDate = DateTime.Now;
                    }
                    return true;
                }
            });

            app.MapPost("/api/authentication/changepasswordforget", (ChangePasswordForgotRequest request) =>
            {
                lock (store)
                {
                    var user = store.FindUser(request.UserName);
                    return user != null && SetPassword(user, request.NewPassword, request.IsUseWeakPassword);
                }
            });
        }

        /// <summary>
        /// The signed-in user with the settings of the company's online screens, or the reason the
        /// sign-in is refused (Status 1: wrong user or password, 2: refused by IP).
        /// </summary>
        private static object Login(FleetStore store, VehicleManagementStore vehicles, LoginRequest request, string ip)
        {
            var user = store.FindUser(request.UserName);
            if (user == null || user.Password != request.Password)
            {
                return new { Status = 1, MessageKey = "Login_Message_WrongUserNameOrPassword" };
            }
            if (user.AllowedIps.Count > 0 && !user.AllowedIps.Contains(ip))
            {
                return new { Status = 2, MessageKey = "Login_Message_RefusedByIp" };
            }

            user.FirebaseToken = request.FirebaseToken;
            var company = store.Companies.First(x => x.CompanyId == user.CompanyId);
            var passwordResult = IsWeak(user.Password) && !user.KeepWeakPassword ? 1
                : user.PasswordDate.AddDays(PasswordValidDays) < DateTime.Now ? 2
                : 0;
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
                PasswordResult = passwordResult,
                company.ValidateStrength,
                user.Permissions,
                CompanyConfigurations = vehicles.CompanyConfigurations.TryGetValue(company.CompanyId.ToString(), out var configurations) ? configurations : new List<CompanySetting>()
            };
        }

        /// <summary>A weak new password is taken only when the user accepted it.</summary>
        private static bool SetPassword(User user, string password, bool isUseWeakPassword)
        {
            if (string.IsNullOrWhiteSpace(password) || (IsWeak(password) && !isUseWeakPassword))
            {
                return false;
            }
            user.Password = password;
            user.PasswordDate = DateTime.Now;
            user.KeepWeakPassword = IsWeak(password);
            return true;
        }

        /// <summary>Shorter than 8 characters, or not mixing letters and digits.</summary>
        private static bool IsWeak(string password)
        {
            return password.Length < 8 || !password.Any(char.IsLetter) || !password.Any(char.IsDigit);
        }
    }
}
