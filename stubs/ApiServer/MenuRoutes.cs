// Stand-in of the fleet server: the help topics of each app in the asked language.
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    /// <summary>api/helper/*: the help topics.</summary>
    public static class MenuRoutes
    {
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
        }

        /// <summary>"vi-VN" gives "vi".</summary>
        internal static string Language(string culture) => (culture ?? string.Empty).Split('-')[0].ToLowerInvariant();

        /// <summary>The text in the language, else in Vietnamese.</summary>
        internal static string Text(Dictionary<string, string> texts, string language) => texts.TryGetValue(language, out var text) ? text : texts.GetValueOrDefault("vi");
    }
}
