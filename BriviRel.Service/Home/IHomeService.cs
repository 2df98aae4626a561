using System;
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

        /// <summary>The menu of an app with the user's favourites marked; null when the server gave no answer.</summary>
        Task<List<MenuItemRespone>> GetMenuFavoriteAsync(Guid userId, int appId, string culture);

        /// <summary>Keeps the user's favourites; false when the server refused them or gave no answer.</summary>
        Task<bool> SaveMenuFavoriteAsync(MenuFavoriteRequest request);
    }
}
