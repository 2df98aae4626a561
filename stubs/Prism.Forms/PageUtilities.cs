// Stand-in for Prism.Forms (Prism.Common.PageUtilities; not served by any registry here): calls the
// navigation and lifecycle hooks that a page and its view model implement.
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Common
{
    public static class PageUtilities
    {
        /// <summary>The page itself and its view model, each once.</summary>
        private static IEnumerable<object> Targets(object page)
        {
            if (page == null)
            {
                yield break;
            }
            yield return page;
            if (page is BindableObject bindable && bindable.BindingContext != null && !ReferenceEquals(bindable.BindingContext, page))
            {
                yield return bindable.BindingContext;
            }
        }

        private static void Invoke<T>(object page, Action<T> action)
        {
            foreach (var target in Targets(page).OfType<T>().ToList())
            {
                action(target);
            }
        }

        public static void OnInitialized(object page, INavigationParameters parameters) => Invoke<IInitialize>(page, t => t.Initialize(parameters));

        public static void OnNavigatedTo(object page, INavigationParameters parameters) => Invoke<INavigatedAware>(page, t => t.OnNavigatedTo(parameters));

        public static void OnNavigatedFrom(object page, INavigationParameters parameters) => Invoke<INavigatedAware>(page, t => t.OnNavigatedFrom(parameters));

        public static void SetActive(object page, bool isActive) => Invoke<IActiveAware>(page, t => t.IsActive = isActive);

        /// <summary>Destroys the page, the pages it holds and their view models.</summary>
        public static void DestroyPage(Page page)
        {
            if (page == null)
            {
                return;
            }
            foreach (var child in Children(page).ToList())
            {
                DestroyPage(child);
            }
            Invoke<IDestructible>(page, t => t.Destroy());
        }

        public static IEnumerable<Page> Children(Page page)
        {
            switch (page)
            {
                case NavigationPage navigationPage:
                    return navigationPage.Navigation.NavigationStack;
                case MultiPage<Page> multiPage:
                    return multiPage.Children;
                default:
                    return Enumerable.Empty<Page>();
            }
        }

        /// <summary>The page that is shown inside a container page: a navigation page's top, a tabbed page's current tab.</summary>
        public static Page GetDisplayedPage(Page page)
        {
            switch (page)
            {
                case NavigationPage navigationPage when navigationPage.CurrentPage != null:
                    return GetDisplayedPage(navigationPage.CurrentPage);
                case MultiPage<Page> multiPage when multiPage.CurrentPage != null:
                    return GetDisplayedPage(multiPage.CurrentPage);
                default:
                    return page;
            }
        }
    }
}
