using Prism.Navigation;
using Xamarin.Forms;

namespace BriviRel.Core.Models
{
    /// <summary>An entry of the account tab's menu and the page it opens.</summary>
    public class AccountMenuItem
    {
        public string Title { get; set; }

        public string Icon { get; set; }

        public Color IconColor { get; set; }

        public string Url { get; set; }

        public NavigationParameters Parameters { get; set; }
    }
}
