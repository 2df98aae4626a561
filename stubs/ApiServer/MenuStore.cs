// Stand-in of the fleet server: what the menu's screens read and keep besides the home menu
// (seed.json): help topics and users' favourite menu items, seeded from menu-seed.json.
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

        public static MenuStore Load()
        {
            using var stream = typeof(MenuStore).Assembly.GetManifestResourceStream("ApiServer.menu-seed.json");
            return JsonSerializer.Deserialize<MenuStore>(stream, new JsonSerializerOptions(JsonSerializerDefaults.Web));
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
}
