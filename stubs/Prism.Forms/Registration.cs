// Stand-in for Prism.Forms (page registration; not served by any registry here): pages are
// registered by name for navigation, each with its view model where the name does not follow the
// convention.
using System;
using System.Collections.Generic;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public static class PageNavigationRegistry
    {
        private static readonly Dictionary<string, Type> pages = new Dictionary<string, Type>();

        public static void Register(string name, Type pageType) => pages[name] = pageType;

        public static Type GetPageType(string name) => pages.TryGetValue(name, out var type) ? type : null;
    }
}

namespace Prism.Ioc
{
    public static class IContainerRegistryExtensions
    {
        public static void RegisterForNavigation<TView>(this IContainerRegistry containerRegistry, string name = null) where TView : Page
        {
            RegisterForNavigation(containerRegistry, typeof(TView), null, name);
        }

        public static void RegisterForNavigation<TView, TViewModel>(this IContainerRegistry containerRegistry, string name = null) where TView : Page
        {
            RegisterForNavigation(containerRegistry, typeof(TView), typeof(TViewModel), name);
        }

        public static void RegisterForNavigation(IContainerRegistry containerRegistry, Type viewType, Type viewModelType, string name)
        {
            name = string.IsNullOrEmpty(name) ? viewType.Name : name;
            Navigation.PageNavigationRegistry.Register(name, viewType);
            containerRegistry.Register(typeof(object), viewType, name);
            if (viewModelType != null)
            {
                ViewModelLocationProvider.Register(viewType.ToString(), viewModelType);
            }
        }
    }
}
