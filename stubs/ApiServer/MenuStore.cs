// Stand-in of the fleet server: what the menu's screens read and keep besides the home menu
// (seed.json): help topics, users' favourite menu items and the users' notices, seeded from
// menu-seed.json.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace ApiServer
{
    /// <summary>The menu screens' data; routes lock it while they read or change it.</summary>
    public class MenuStore
    {
        public List<HelpTopic> HelpTopics { get; set; } = new List<HelpTopic>();

        /// <summary>The favourite menu items each user saved, by app; a user who saved none has the menu's own marks.</summary>
        public List<FavoriteMenu> Favorites { get; set; } = new List<FavoriteMenu>();

        /// <summary>The notices sent to users (the notices list, not the ones shown at sign-in).</summary>
        public List<Notice> Notices { get; set; } = new List<Notice>();

        /// <summary>A store holding the seed data, its times counted back from now.</summary>
        public static MenuStore Load()
        {
            using var stream = typeof(MenuStore).Assembly.GetManifestResourceStream("ApiServer.menu-seed.json");
            var store = JsonSerializer.Deserialize<MenuStore>(stream, new JsonSerializerOptions(JsonSerializerDefaults.Web));
            foreach (var notice in store.Notices)
            {
                notice.CreatedDate = DateTime.Now.AddMinutes(-notice.MinutesAgo);
            }
            return store;
        }
    }

    public class HelpTopic
    {
        public int Id { get; set; }

        /// <summary>The apps that list the topic.</summary>
        public List<int> AppIds { get; set; } = new List<int>();

        /// <summary>The topic's title by language ("vi", "en").</summary>
        public Dictionary<string, string> Titles { get; set; } = new Dictionary<string, string>();

        public string Icon { get; set; }

        public List<string> Images { get; set; } = new List<string>();
    }

    public class FavoriteMenu
    {
        public Guid UserId { get; set; }

        public int AppId { get; set; }

        public List<int> MenuItemIds { get; set; } = new List<int>();
    }

    public class Notice
    {
        public int Id { get; set; }

        /// <summary>The users it is sent to.</summary>
        public List<string> UserNames { get; set; } = new List<string>();

        public string Title { get; set; }

        public string SubBody { get; set; }

        /// <summary>The notice as HTML.</summary>
        public string Content { get; set; }

        public string LinkIconApp { get; set; }

        /// <summary>How long before the server's start it was sent; sets CreatedDate.</summary>
        public int MinutesAgo { get; set; }

        public DateTime CreatedDate { get; set; }

        /// <summary>The attached file's name and text content; no name: no file.</summary>
        public string FileName { get; set; }

        public string FileContent { get; set; }

        public HashSet<Guid> ReadBy { get; } = new HashSet<Guid>();

        public HashSet<Guid> DeletedBy { get; } = new HashSet<Guid>();
    }
}
