// Stand-in of the fleet server: the help topics of each app in the asked language, and the
// favourite menu items each user keeps, the users' notices (read, deleted and attached files).
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ApiServer
{
    /// <summary>
    /// api/helper/*: the help topics; api/home/favorites: the users' favourite menu items;
    /// api/notification/inbox*: the users' notices.
    /// </summary>
    public static class MenuRoutes
    {
        public record MenuFavoriteRequest(Guid UserId, int AppId, List<int> MenuItemIds);

        public record NotificationUpdateRequest(Guid UserId, int? NotificationId);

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

            MapNotices(app, fleet, store);
        }

        /// <summary>The notices routes: the user's notices page by page, read marks, deletions, files.</summary>
        private static void MapNotices(WebApplication app, FleetStore fleet, MenuStore store)
        {
            app.MapGet("/api/notification/inbox", (Guid userId, int pageIndex, int pageSize) =>
            {
                lock (fleet)
                lock (store)
                {
                    return Inbox(fleet, store, userId)
                        .OrderByDescending(x => x.CreatedDate)
                        .Skip(Math.Max(0, pageIndex) * pageSize)
                        .Take(pageSize)
                        .Select(x => new
                        {
                            x.Id,
                            x.Title,
                            x.SubBody,
                            x.Content,
                            x.LinkIconApp,
                            x.CreatedDate,
                            IsRead = x.ReadBy.Contains(userId),
                            FileAttach = string.IsNullOrEmpty(x.FileName) ? null : $"api/notification/inbox/file?userId={userId}&id={x.Id}"
                        })
                        .ToList();
                }
            });

            app.MapPost("/api/notification/inbox/read", (NotificationUpdateRequest request) =>
            {
                lock (fleet)
                lock (store)
                {
                    var notices = Inbox(fleet, store, request.UserId).Where(x => request.NotificationId == null || x.Id == request.NotificationId).ToList();
                    notices.ForEach(x => x.ReadBy.Add(request.UserId));
                    return notices.Count > 0;
                }
            });

            app.MapPost("/api/notification/inbox/delete", (NotificationUpdateRequest request) =>
            {
                lock (fleet)
                lock (store)
                {
                    var notices = Inbox(fleet, store, request.UserId).Where(x => request.NotificationId == null || x.Id == request.NotificationId).ToList();
                    notices.ForEach(x => x.DeletedBy.Add(request.UserId));
                    return notices.Count > 0;
                }
            });

            app.MapGet("/api/notification/inbox/file", (Guid userId, int id) =>
            {
                lock (fleet)
                lock (store)
                {
                    var notice = Inbox(fleet, store, userId).FirstOrDefault(x => x.Id == id && !string.IsNullOrEmpty(x.FileName));
                    return notice == null
                        ? Results.NotFound()
                        : Results.File(System.Text.Encoding.UTF8.GetBytes(notice.FileContent ?? string.Empty), "application/octet-stream", notice.FileName);
                }
            });
        }

        /// <summary>The notices sent to the user that the user has not deleted.</summary>
        private static IEnumerable<Notice> Inbox(FleetStore fleet, MenuStore store, Guid userId)
        {
            var user = fleet.Users.FirstOrDefault(x => x.UserId == userId);
            return user == null
                ? Enumerable.Empty<Notice>()
                : store.Notices.Where(x => x.UserNames.Contains(user.UserName) && !x.DeletedBy.Contains(userId));
        }

        /// <summary>"vi-VN" gives "vi".</summary>
        internal static string Language(string culture) => (culture ?? string.Empty).Split('-')[0].ToLowerInvariant();

        /// <summary>The text in the language, else in Vietnamese.</summary>
        internal static string Text(Dictionary<string, string> texts, string language) => texts.TryGetValue(language, out var text) ? text : texts.GetValueOrDefault("vi");
    }
}
