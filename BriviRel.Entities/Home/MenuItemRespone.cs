namespace BriviRel.Entities
{
    /// <summary>An item of the home menu, as the server lists it for an app and a language.</summary>
    public class MenuItemRespone
    {
        public int PK_MenuItemID { get; set; }

        /// <summary>The page the app opens for the item (or the tab it selects).</summary>
        public string MenuKey { get; set; }

        public string NameByCulture { get; set; }

        public string IconMobile { get; set; }

        /// <summary>The item sits among the others, after the main ones.</summary>
        public bool IsOther { get; set; }

        public bool IsFavorited { get; set; }
    }
}
