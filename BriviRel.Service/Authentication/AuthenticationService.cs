/*
 * Sends sign-in and password requests through TryCallAsync, so a failure gives null or false.
 * Login also stores the signed-in user's id in the GlobalMobile singleton, which other services
 * share.
 */
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>Sign-in and the password changes through the API.</summary>
    public class AuthenticationService : ServiceBase, IAuthenticationService
    {
        public async Task<LoginResponse> Login(LoginRequest request)
        {
            var user = await TryCallAsync(() => RequestProvider.PostAsync<LoginRequest, LoginResponse>("api/authentication/login", request));
            // The id is stored only when an answer came back, so a failed sign-in leaves any
            // earlier id in place.
            if (user != null)
            {
                GlobalMobile.Instance.UserGuid = user.UserId;
            }
            return user;
        }

        public Task<bool> ChangePassword(ChangePassRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<ChangePassRequest, bool>("api/authentication/changepassword", request));
        }

        public Task<bool> KeepOldPassword(KeepOldPasswordRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<KeepOldPasswordRequest, bool>("api/authentication/keepoldpassword", request));
        }

        public Task<bool> ChangePassWordForget(ChangePasswordForgotRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<ChangePasswordForgotRequest, bool>("api/authentication/changepasswordforget", request));
        }
    }
}
