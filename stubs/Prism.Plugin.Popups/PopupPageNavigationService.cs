// Stand-in for Prism.Plugin.Popups (not served by any registry here): page navigation that opens
// popup pages on the popup stack and closes the topmost popup when going back.
using System.Linq;
using System.Threading.Tasks;
using Prism.Ioc;
using Prism.Navigation;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Prism.Plugin.Popups
{
    public class PopupPageNavigationService : PageNavigationService
    {
        public PopupPageNavigationService(IContainerProvider container) : base(container) { }

        /// <summary>An absolute navigation replaces everything shown, the open popups too.</summary>
        public override async Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters, bool? useModalNavigation, bool animated = true)
        {
            if (name.StartsWith("/"))
            {
                await PopupNavigation.Instance.PopAllAsync(animated);
            }
            return await base.NavigateAsync(name, parameters, useModalNavigation, animated);
        }

        protected override Page CurrentPage() => PopupNavigation.Instance.PopupStack.LastOrDefault() ?? base.CurrentPage();

        protected override Task PushAsync(Page current, Page page, bool? useModalNavigation, bool animated)
        {
            if (page is PopupPage popup)
            {
                return PopupNavigation.Instance.PushAsync(popup, animated);
            }
            // A page opened from a popup goes over the page beneath the popups.
            return base.PushAsync(current is PopupPage ? base.CurrentPage() : current, page, useModalNavigation, animated);
        }

        protected override async Task<Page> PopAsync(Page page, bool? useModalNavigation, bool animated)
        {
            var top = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (top != null && (page == null || page == top || !(page is PopupPage)))
            {
                await PopupNavigation.Instance.PopAsync(animated);
                return top;
            }
            return await base.PopAsync(page, useModalNavigation, animated);
        }
    }
}

namespace Prism.Ioc
{
    public static class PopupContainerRegistryExtensions
    {
        public static IContainerRegistry RegisterPopupNavigationService(this IContainerRegistry containerRegistry)
        {
            return containerRegistry.Register<INavigationService, Plugin.Popups.PopupPageNavigationService>();
        }
    }
}
