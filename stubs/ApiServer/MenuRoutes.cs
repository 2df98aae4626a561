// Stand-in of the fleet server: the help topics of each app in the asked language, and the
// favourite menu items each user keeps.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    /// <summary>api/helper/*: the help topics; api/home/favorites: the users' favourite menu items.</summary>
    public static class MenuRoutes
    {
        public record MenuFavoriteRequest(Guid UserId, int AppId, List<int> MenuItemIds);

        public static void Map(WebApplication app, FleetStore fleet, MenuStore store)
        {
            app.MapGet("/api/helper/list", (int appId, string culture = null) =>
            {
                var language = Language(culture);
                lock (store)
                {
                    return store.HelpTopics
                        .Where(x => x.AppIds.Contains(appId))
                        .Select(x => new { x.Id, Title = Text(x.Titles, language), x.Icon, x.Images })
                        .ToList();
                }
            });

            // The app's menu, ticked with the user's favourites (the menu's own marks until the user saves some).
            app.MapGet("/api/home/favorites", (Guid userId, int appId, string culture = null) =>
            {
                var language = Language(culture);
                lock (fleet)
                lock (store)
                {
                    var saved = store.Favorites.FirstOrDefault(x => x.UserId == userId && x.AppId == appId);
                    return fleet.MenuItems
                        .Where(x => x.AppIds.Contains(appId))
                        .Select(x => new
                        {
                            PK_MenuItemID = x.MenuItemId,
                            x.MenuKey,
                            NameByCulture = Text(x.Names, language),
                            x.IconMobile,
                            x.IsOther,
                            IsFavorited = saved == null ? x.IsFavorited : saved.MenuItemIds.Contains(x.MenuItemId)
                        })
                        .ToList();
                }
            });

            // Kept only for a known user and items of the app's menu.
            app.MapPost("/api/home/favorites", (MenuFavoriteRequest request) =>
            {
                lock (fleet)
                lock (store)
                {
                    var ids = request.MenuItemIds ?? new List<int>();
                    if (!fleet.Users.Any(x => x.UserId == request.UserId)
                        || !ids.All(id => fleet.MenuItems.Any(x => x.MenuItemId == id && x.AppIds.Contains(request.AppId))))
                    {
                        return false;
                    }
                    store.Favorites.RemoveAll(x => x.UserId == request.UserId && x.AppId == request.AppId);
                    store.Favorites.Add(new FavoriteMenu { UserId = request.UserId, AppId = request.AppId, MenuItemIds = ids.Distinct().ToList() });
                    return true;
                }
            });
        }

        /// <summary>"vi-VN" gives "vi".</summary>
        internal static string Language(string culture) => (culture ?? string.Empty).Split('-')[0].ToLowerInvariant();

        /// <summary>The text in the language, else in Vietnamese.</summary>
        internal static string Text(Dictionary<string, string> texts, string language) => texts.TryGetValue(language, out var text) ? text : texts.GetValueOrDefault("vi");
    }
}
