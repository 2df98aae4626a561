/*
 * Reads the home menu and the user's favourites with GET queries and saves favourites with a POST,
 * all through TryCallAsync with no fallback value.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The home menu through the API.</summary>
    public class HomeService : ServiceBase, IHomeService
    {
        public Task<List<MenuItemRespone>> GetHomeMenuAsync(int appId, string culture)
        {
            var uri = $"api/home/menu?appId={appId}&culture={Uri.EscapeDataString(culture ?? string.Empty)}";
            return TryCallAsync(() => RequestProvider.GetAsync<List<MenuItemRespone>>(uri));
        }

        public Task<List<MenuItemRespone>> GetMenuFavoriteAsync(Guid userId, int appId, string culture)
        {
            // A null culture becomes an empty parameter before escaping. Reading and saving
            // favourites share the api/home/favorites path and differ only by GET versus POST.
            var uri = $"api/home/favorites?userId={userId}&appId={appId}&culture={Uri.EscapeDataString(culture ?? string.Empty)}";
            return TryCallAsync(() => RequestProvider.GetAsync<List<MenuItemRespone>>(uri));
        }

        public Task<bool> SaveMenuFavoriteAsync(MenuFavoriteRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<MenuFavoriteRequest, bool>("api/home/favorites", request));
        }
    }
}
