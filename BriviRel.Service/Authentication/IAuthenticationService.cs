using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>Sign-in and the password changes.</summary>
    public interface IAuthenticationService
    {
        /// <summary>Signs in; null when the server gave no answer.</summary>
        Task<LoginResponse> Login(LoginRequest request);

        /// <summary>Changes the signed-in user's password; false when refused or not answered.</summary>
        Task<bool> ChangePassword(ChangePassRequest request);

        /// <summary>Keeps the weak or expired password; false when refused or not answered.</summary>
        Task<bool> KeepOldPassword(KeepOldPasswordRequest request);

        /// <summary>Sets a new password after a forgotten one; false when refused or not answered.</summary>
        Task<bool> ChangePassWordForget(ChangePasswordForgotRequest request);
    }
}
