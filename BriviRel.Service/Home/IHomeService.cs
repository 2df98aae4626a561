using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The home menu.</summary>
    public interface IHomeService
    {
        /// <summary>The menu of an app in a language; null when the server gave no answer.</summary>
        Task<List<MenuItemRespone>> GetHomeMenuAsync(int appId, string culture);
    }
}
