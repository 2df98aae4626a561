// Stand-in for Prism.Forms (Prism.Navigation; not served by any registry here): navigation by
// registered page names over the Xamarin.Forms page stacks, calling the pages' and view models'
// lifecycle hooks.
using System;
using System.Linq;
using System.Threading.Tasks;
using Prism.Common;
using Prism.Ioc;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public class PageNavigationService : INavigationService
    {
        protected readonly IContainerProvider Container;

        public PageNavigationService(IContainerProvider container)
        {
            Container = container;
        }

        /// <summary>The page this service navigates from; null for the application's own service.</summary>
        public Page Page { get; set; }

        public Task<INavigationResult> NavigateAsync(string name) => NavigateAsync(name, null, null, true);

        public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters) => NavigateAsync(name, parameters, null, true);

        public virtual async Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters, bool? useModalNavigation, bool animated = true)
        {
            // Unlike Prism, which first asks the current page and its view model through
            // IConfirmNavigation and stops when they refuse, this stub never asks, neither here
            // nor when going back.
            try
            {
                // Prism also marks the parameters with a navigation mode, New when navigating and
                // Back when going back, which GetNavigationMode reads; this stub adds none.
                parameters = parameters ?? new NavigationParameters();
                var absolute = name.StartsWith("/");
                var segments = name.Split('/', StringSplitOptions.RemoveEmptyEntries);

                // As Prism does, "NavigationPage/X" from a page already in a navigation page, when not
                // modal, pushes X onto that navigation page rather than nesting a new one.
                if (!absolute && useModalNavigation != true && segments.Length > 1 && Page?.Parent is NavigationPage
                    && typeof(NavigationPage).IsAssignableFrom(PageNavigationRegistry.GetPageType(SegmentName(segments[0]))))
                {
                    segments = segments.Skip(1).ToArray();
                }

                // Container pages (NavigationPage, TabbedPage) take the next segment inside them.
                var root = CreatePage(segments[0], parameters);
                var leaf = root;
                var used = 1;
                while (used < segments.Length && (leaf is NavigationPage || leaf is TabbedPage))
                {
                    var segment = segments[used++];
                    if (leaf is NavigationPage navigationPage)
                    {
                        var inner = CreatePage(segment, parameters);
                        await navigationPage.PushAsync(inner, false);
                        leaf = inner;
                    }
                    else
                    {
                        var tabbedPage = (TabbedPage)leaf;
                        var type = PageNavigationRegistry.GetPageType(SegmentName(segment));
                        leaf = tabbedPage.Children.First(c => c.GetType() == type || (c as NavigationPage)?.RootPage?.GetType() == type);
                        tabbedPage.CurrentPage = leaf;
                    }
                }

                var previous = absolute ? CurrentPage() : (Page ?? CurrentPage());
                var previousDisplayed = previous == null ? null : PageUtilities.GetDisplayedPage(previous);
                if (absolute || previous == null)
                {
                    var oldMainPage = Application.Current.MainPage;
                    // The platform drops the modal pages with the main page they covered.
                    var oldModals = oldMainPage?.Navigation.ModalStack.ToList();
                    while (oldMainPage != null && oldMainPage.Navigation.ModalStack.Count > 0)
                    {
                        await oldMainPage.Navigation.PopModalAsync(false);
                    }
                    Application.Current.MainPage = root;
                    PageUtilities.OnNavigatedFrom(previousDisplayed, parameters);
                    NavigatedTo(root, parameters);
                    if (oldMainPage != null)
                    {
                        foreach (var modal in oldModals)
                        {
                            PageUtilities.DestroyPage(modal);
                        }
                        PageUtilities.DestroyPage(oldMainPage);
                    }
                }
                else
                {
                    await PushAsync(previous, root, useModalNavigation, animated);
                    PageUtilities.OnNavigatedFrom(previousDisplayed, parameters);
                    NavigatedTo(root, parameters);
                }

                if (used < segments.Length)
                {
                    var next = (PageNavigationService)Container.Resolve<INavigationService>();
                    next.Page = PageUtilities.GetDisplayedPage(root);
                    return await next.NavigateAsync(string.Join("/", segments.Skip(used)), parameters, useModalNavigation, animated);
                }
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                return new NavigationResult { Exception = ex };
            }
        }

        public Task<INavigationResult> GoBackAsync() => GoBackAsync(null, null, true);

        public Task<INavigationResult> GoBackAsync(INavigationParameters parameters) => GoBackAsync(parameters, null, true);

        public async Task<INavigationResult> GoBackAsync(INavigationParameters parameters, bool? useModalNavigation, bool animated = true)
        {
            try
            {
                parameters = parameters ?? new NavigationParameters();
                var page = Page ?? PageUtilities.GetDisplayedPage(CurrentPage());
                var popped = await PopAsync(page, useModalNavigation, animated);
                if (popped == null)
                {
                    return new NavigationResult();
                }
                PageUtilities.OnNavigatedFrom(PageUtilities.GetDisplayedPage(popped), parameters);
                PageUtilities.OnNavigatedTo(PageUtilities.GetDisplayedPage(CurrentPage()), parameters);
                PageUtilities.DestroyPage(popped);
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                return new NavigationResult { Exception = ex };
            }
        }

        public async Task<INavigationResult> GoBackToRootAsync(INavigationParameters parameters = null)
        {
            try
            {
                parameters = parameters ?? new NavigationParameters();
                var page = Page ?? PageUtilities.GetDisplayedPage(CurrentPage());
                if (!(page?.Parent is NavigationPage navigationPage))
                {
                    return new NavigationResult();
                }
                var removed = navigationPage.Navigation.NavigationStack.Skip(1).ToList();
                await navigationPage.PopToRootAsync(false);
                foreach (var removedPage in removed)
                {
                    PageUtilities.OnNavigatedFrom(removedPage, parameters);
                    PageUtilities.DestroyPage(removedPage);
                }
                PageUtilities.OnNavigatedTo(navigationPage.RootPage, parameters);
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                return new NavigationResult { Exception = ex };
            }
        }

        /// <summary>The topmost page of the application: the last modal page, else the main page.</summary>
        protected virtual Page CurrentPage()
        {
            var mainPage = Application.Current?.MainPage;
            return mainPage?.Navigation.ModalStack.LastOrDefault() ?? mainPage;
        }

        protected virtual Task PushAsync(Page current, Page page, bool? useModalNavigation, bool animated)
        {
            var modal = useModalNavigation ?? !(current.Parent is NavigationPage);
            return modal ? current.Navigation.PushModalAsync(page, animated) : current.Navigation.PushAsync(page, animated);
        }

        /// <summary>Takes the page off its stack; returns what was removed, or null where there is nothing to go back to.</summary>
        protected virtual async Task<Page> PopAsync(Page page, bool? useModalNavigation, bool animated)
        {
            if (useModalNavigation != true && page?.Parent is NavigationPage navigationPage && navigationPage.Navigation.NavigationStack.Count > 1)
            {
                return await navigationPage.PopAsync(animated);
            }
            var modalStack = Application.Current.MainPage.Navigation.ModalStack;
            if (modalStack.Count == 0)
            {
                return null;
            }
            return await Application.Current.MainPage.Navigation.PopModalAsync(animated);
        }

        private static string SegmentName(string segment) => segment.Split('?')[0];

        private Page CreatePage(string segment, INavigationParameters parameters)
        {
            var name = SegmentName(segment);
            var type = PageNavigationRegistry.GetPageType(name) ?? throw new InvalidOperationException($"No page is registered for navigation under the name '{name}'.");
            var page = (Page)Container.Resolve(type);
            if (ViewModelLocator.GetAutowireViewModel(page) == null)
            {
                ViewModelLocator.SetAutowireViewModel(page, true);
            }
            if (page is TabbedPage tabbedPage)
            {
                tabbedPage.CurrentPageChanged += (s, e) =>
                {
                    foreach (var child in tabbedPage.Children)
                    {
                        PageUtilities.SetActive(PageUtilities.GetDisplayedPage(child), child == tabbedPage.CurrentPage);
                    }
                };
            }
            var pageParameters = segment.Contains('?') ? new NavigationParameters(segment.Substring(segment.IndexOf('?'))) : new NavigationParameters();
            foreach (var parameter in parameters)
            {
                pageParameters.Add(parameter.Key, parameter.Value);
            }
            PageUtilities.OnInitialized(page, pageParameters);
            return page;
        }

        private static void NavigatedTo(Page root, INavigationParameters parameters)
        {
            if (root is TabbedPage tabbedPage)
            {
                foreach (var child in tabbedPage.Children)
                {
                    PageUtilities.SetActive(PageUtilities.GetDisplayedPage(child), child == tabbedPage.CurrentPage);
                }
            }
            if (root is NavigationPage || root is TabbedPage)
            {
                PageUtilities.OnNavigatedTo(root, parameters);
            }
            PageUtilities.OnNavigatedTo(PageUtilities.GetDisplayedPage(root), parameters);
        }
    }
}

namespace Prism.Navigation.TabbedPages
{
    public static class TabbedNavigationExtensions
    {
        /// <summary>Shows the tab registered under name in the tabbed page that holds the navigating page.</summary>
        public static Task<INavigationResult> SelectTabAsync(this INavigationService navigationService, string name, INavigationParameters parameters = null)
        {
            var page = (navigationService as PageNavigationService)?.Page ?? Application.Current.MainPage;
            var tabbedPage = page as TabbedPage;
            for (Element element = page; tabbedPage == null && element != null; element = element.Parent)
            {
                tabbedPage = element as TabbedPage;
            }
            var type = PageNavigationRegistry.GetPageType(name);
            var tab = tabbedPage?.Children.FirstOrDefault(c => c.GetType() == type || (c as NavigationPage)?.RootPage?.GetType() == type);
            if (tab == null)
            {
                return Task.FromResult<INavigationResult>(new NavigationResult { Exception = new InvalidOperationException($"No tab '{name}' to select.") });
            }
            tabbedPage.CurrentPage = tab;
            PageUtilities.OnNavigatedTo(PageUtilities.GetDisplayedPage(tab), parameters ?? new NavigationParameters());
            return Task.FromResult<INavigationResult>(new NavigationResult { Success = true });
        }
    }
}
