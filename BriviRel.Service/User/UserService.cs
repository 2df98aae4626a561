/*
 * Saves the user's settings by POSTing the request to api/user/settings through TryCallAsync and
 * reading the answer as a bool.
 */
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The user's settings through the API.</summary>
    public class UserService : ServiceBase, IUserService
    {
        public Task<bool> SetUserSettings(UserSettingsRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<UserSettingsRequest, bool>("api/user/settings", request));
        }
    }
}
