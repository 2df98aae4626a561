// Stand-in for Rg.Plugins.Popup (PopupNavigation / IPopupNavigation; not served by any registry
// here): the stack of open popups. Pushing puts the page on top and sends it Appearing; popping
// takes it off and sends it Disappearing. The page is parented to the application while open so its
// DynamicResource and app-level lookups resolve.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);

        Task PopAsync(bool animate = true);

        Task PopAllAsync(bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigationImpl();

        private class PopupNavigationImpl : IPopupNavigation
        {
            private readonly List<PopupPage> stack = new List<PopupPage>();

            public IReadOnlyList<PopupPage> PopupStack
            {
                get { return stack.AsReadOnly(); }
            }

            public Task PushAsync(PopupPage page, bool animate = true)
            {
                if (stack.Contains(page))
                {
                    return Task.CompletedTask;
                }
                stack.Add(page);
                if (page.Parent == null && Application.Current != null)
                {
                    page.Parent = Application.Current;
                }
                page.SendAppearing();
                return Task.CompletedTask;
            }

            public Task PopAsync(bool animate = true)
            {
                if (stack.Count > 0)
                {
                    Remove(stack[stack.Count - 1]);
                }
                return Task.CompletedTask;
            }

            public Task PopAllAsync(bool animate = true)
            {
                foreach (var page in stack.ToList().AsEnumerable().Reverse())
                {
                    Remove(page);
                }
                return Task.CompletedTask;
            }

            private void Remove(PopupPage page)
            {
                if (!stack.Remove(page))
                {
                    return;
                }
                page.SendDisappearing();
                if (page.Parent == Application.Current)
                {
                    page.Parent = null;
                }
            }
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    /// <summary>Pushes popups from a page's Navigation.</summary>
    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true)
        {
            return Services.PopupNavigation.Instance.PushAsync(page, animate);
        }
    }
}
