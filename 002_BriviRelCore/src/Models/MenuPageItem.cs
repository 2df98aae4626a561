/*
 * One menu entry: what it shows, where and how it navigates, its menu key and whether it is
 * enabled.
 */
using BriviRel.Core.Resources;

namespace BriviRel.Core.Models
{
    public class MenuPageItem
    {
        public string Title { get; set; }
        public string Icon { get; set; }
        public string Url { get; set; }
        public bool UseModalNavigation { get; set; }
        public MenuKeyType MenuType { get; set; }
        public bool IsEnable { get; set; }
    }
}
