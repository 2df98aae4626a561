// Stand-in of the fleet server: the home menu of each app, in the asked language.
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    /// <summary>api/home/*: the home menu.</summary>
    public static class HomeRoutes
    {
        public static void Map(WebApplication app, FleetStore store)
        {
            app.MapGet("/api/home/menu", (int appId, string culture = null) =>
            {
                var language = (culture ?? string.Empty).Split('-')[0].ToLowerInvariant();
                lock (store)
                {
                    return store.MenuItems
                        .Where(x => x.AppIds.Contains(appId))
                        .Select(x => new
                        {
                            PK_MenuItemID = x.MenuItemId,
                            x.MenuKey,
                            NameByCulture = x.Names.TryGetValue(language, out var name) ? name : x.Names.GetValueOrDefault("vi"),
                            x.IconMobile,
                            x.IsOther,
                            x.IsFavorited
                        })
                        .ToList();
                }
            });
        }
    }
}
