using System;
using System.Collections.Generic;

namespace BriviRel.Entities
{
    /// <summary>The menu items a user keeps as favourites in an app.</summary>
    public class MenuFavoriteRequest
    {
        public Guid UserId { get; set; }

        public int AppId { get; set; }

        public List<int> MenuItemIds { get; set; } = new List<int>();
    }
}
