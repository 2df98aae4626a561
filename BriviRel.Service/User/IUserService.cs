using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The signed-in user's own settings.</summary>
    public interface IUserService
    {
        /// <summary>Saves the settings; false when the server refused or gave no answer.</summary>
        Task<bool> SetUserSettings(UserSettingsRequest request);
    }
}
