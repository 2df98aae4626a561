/*
 * Exercises the screens around the main page after a real sign-in: the title bar's menu, help,
 * favourites, notices and permission dialogs. The helpers sign in, open a screen from a tab's view
 * model, and wait through Until until that screen's data is present. Taps and swipes are sent to
 * the gesture recognisers of the drawn rows, as a finger would send them, rather than by calling
 * commands. Several tests read the server back through the app's own services to confirm what a
 * screen saved. Toasts are caught with MessagingCenter subscriptions.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ApiServer;
using BriviRel.Core;
using BriviRel.Core.Helpers;
using BriviRel.Core.Resources;
using BriviRel.Core.ViewModels;
using BriviRel.Core.ViewModels.Permissions;
using BriviRel.Core.Views.Permissions;
using BriviRel.Utilities;
using BriviRel.Core.Views;
using BriviRel.Entities;
using BriviRel.Service;
using Prism;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;
using Xunit;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Tests
{
    /// <summary>The menu, company, settings, notices and help screens, signed in at the stand-in server.</summary>
    public class MenuTests
    {
        /// <summary>Signs the user in on the sign-in page and gives the main page's first tab, the vehicle list, with its title bar.</summary>
        private static async Task<(Application App, GroupListVehicleViewModel List)> SignInAsync()
        {
            // After sign-in the main page's current tab is the vehicle list, and its view model
            // provides the title bar commands.
            var (app, _) = await VehicleOnlineTests.SignInAsync();
            return (app, (GroupListVehicleViewModel)((MainPage)app.MainPage).CurrentPage.BindingContext);
        }

        /// <summary>Signs the user in and gives the main page's account tab.</summary>
        private static async Task<(Application App, AccountViewModel Account)> SignInToMainPageAsync()
        {
            var (app, _) = await VehicleOnlineTests.SignInAsync();
            // The account tab is found among the main page's children by type, whichever tab is
            // current.
            var account = ((MainPage)app.MainPage).Children.OfType<AccountPage>().Single();
            return (app, (AccountViewModel)account.BindingContext);
        }

        /// <summary>Opens the home menu from the title bar's search icon and waits for the server's items.</summary>
        private static async Task<MenuItemLookUpViewModel> OpenMenuAsync(Application app, ViewModelBase tab)
        {
            // The command comes from ViewModelBase, so any tab's view model can open the menu.
            tab.PushMenuItemLookUpPageCommand.Execute(null);
            var page = Assert.IsType<MenuItemLookUpPage>(await Until(() => AppHost.Shown(app) as MenuItemLookUpPage));
            var menu = Assert.IsType<MenuItemLookUpViewModel>(page.BindingContext);
            // Returns the list only once it has items; until then the null keeps Until polling.
            await Until(() => menu.ListMenuItems.Any() ? menu.ListMenuItems : null);
            return menu;
        }

        /// <summary>Taps the row of the item in the list, as the user's finger does.</summary>
        private static void Tap(Syncfusion.ListView.XForms.SfListView list, object item)
        {
            // Picks the drawn row bound to the item that carries a tap recogniser and fires it;
            // First throws if that row is not drawn.
            var row = list.Descendants().OfType<ContentView>().First(x => x.Content?.BindingContext == item && x.GestureRecognizers.OfType<TapGestureRecognizer>().Any());
            row.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(row);
        }

        /// <summary>Waits for the value, read on the UI thread, to be there and gives it.</summary>
        private static async Task<T> Until<T>(Func<T> value) where T : class
        {
            T result = null;
            // Waits only 2000 ms, and stores the last value read so it can be returned once
            // non-null; callers write "condition ? null : x" to wait for a condition to become
            // false.
            await AppHost.Until(() => (result = value()) != null, 2000);
            return result;
        }

        [Fact]
        public async Task TheTitleBarOpensTheServersMenuAndTheChosenItemOpensItsPage()
        {
            var (app, list) = await SignInAsync();

            var menu = await OpenMenuAsync(app, list);

            // The Settings entry carries the English name from the server's menu.
            Assert.Contains(menu.ListMenuItems, x => x.MenuKey == "SettingsPage" && x.NameByCulture == "Settings");
            // The driver KPI page is not offered in this menu.
            Assert.DoesNotContain(menu.ListMenuItems, x => x.MenuKey == "KpiDriverMainPage");
            Assert.Equal("Alerts", menu.ListMenuItems.First().NameByCulture);
            // The tap is sent as a Syncfusion ItemTappedEventArgs wrapping the chosen entry.
            menu.SelectMenuItemCommand.Execute(new ItemTappedEventArgs(menu.ListMenuItems.Single(x => x.MenuKey == "SettingsPage")));

            await Until(() => AppHost.Shown(app) as SettingsPage);
        }

        [Fact]
        public async Task HelpFromTheAccountMenuListsTheServersTopicsAndATopicShowsItsTutorial()
        {
            var (app, account) = await SignInToMainPageAsync();

            // Finds the help entry by the end of its Url.
            account.NavigateCommand.Execute(new ItemTappedEventArgs(account.MenuItems.Single(x => x.Url.EndsWith("/HelperPage"))));
            var page = Assert.IsType<HelperPage>(await Until(() => AppHost.Shown(app) as HelperPage));
            var help = (HelperPageViewModel)page.BindingContext;
            // Waits until the page is no longer busy and its topic list is loaded.
            await Until(() => help.IsBusy ? null : help.ListHelper);

            Assert.Equal(new[] { "Online monitoring", "Route playback", "Cameras" }, help.ListHelper.Select(x => x.Title));
            // Taps the second topic, Route playback.
            Tap(page.Descendants().OfType<Syncfusion.ListView.XForms.SfListView>().Single(), help.ListHelper[1]);
            var tutorial = Assert.IsType<TutorialPage>(await Until(() => AppHost.Shown(app) as TutorialPage));

            var carousel = (TutorialPageViewModel)tutorial.BindingContext;
            // The tutorial shows that topic's two images and starts at the first.
            Assert.Equal(new[] { "Images/Help/route_1.png", "Images/Help/route_2.png" }, carousel.PageCarouselData);
            Assert.Equal(0, carousel.Position);
        }

        [Fact]
        public async Task TheVehicleListsHelpOpensAsAPopupAndCloses()
        {
            var (app, list) = await SignInAsync();

            list.ShowHelpCommand.Execute(null);
            // The help opens as an Rg popup, not as a navigation page.
            var popup = await Until(() => Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.LastOrDefault() as GroupListVehicleHelpPage);
            ((ViewModelBase)popup.BindingContext).ClosePageCommand.Execute(null);
            // Waits until the popup stack is empty; app serves only as the non-null result.
            await Until(() => Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Any() ? null : app);

            Assert.Empty(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack);
            Assert.IsType<MainPage>(AppHost.Shown(app));
        }

        [Fact]
        public async Task APermissionNotYetGivenIsExplainedFirstAndGrantedOrSkipped()
        {
            // Clears the settings and starts the app without signing in, so no permission has been
            // given yet.
            AppHost.ClearSettings();
            AppHost.Start();
            var popups = Rg.Plugins.Popup.Services.PopupNavigation.Instance;

            // Not awaited yet: the task stays pending while the explaining dialog is open.
            var photo = PermissionHelper.CheckPhotoPermissions();
            var explained = Assert.IsType<PhotoPermission>(popups.PopupStack.Last());
            ((PermissionDialogViewModel)explained.BindingContext).GrantCommand.Execute(PermissionOfApp.Photo);
            // Granting resolves the check to true and closes the dialog.
            Assert.True(await photo);
            Assert.Empty(popups.PopupStack);
            // Once granted, a second check resolves to true while being awaited with no dialog
            // answered.
            Assert.True(await PermissionHelper.CheckPhotoPermissions());

            var camera = PermissionHelper.CheckCameraPermissions();
            var skipped = Assert.IsType<CameraPermission>(popups.PopupStack.Last());
            ((PermissionDialogViewModel)skipped.BindingContext).SkipCommand.Execute(null);
            // Skipping resolves the check to false and also closes the dialog.
            Assert.False(await camera);
            Assert.Empty(popups.PopupStack);
        }

        /// <summary>Opens the favourites from the home menu's item, and waits for the user's menu.</summary>
        private static async Task<(FavoritesConfigurationsPage Page, FavoritesConfigurationsPageViewModel Favorites)> OpenFavoritesAsync(Application app, ViewModelBase tab)
        {
            var menu = await OpenMenuAsync(app, tab);
            // Favourites are opened like any other menu entry, by their key.
            menu.SelectMenuItemCommand.Execute(new ItemTappedEventArgs(menu.ListMenuItems.Single(x => x.MenuKey == "FavoritesConfigurationsPage")));
            var page = await Until(() => AppHost.Shown(app) as FavoritesConfigurationsPage);
            var favorites = (FavoritesConfigurationsPageViewModel)page.BindingContext;
            // Waits until the page is no longer busy and its menu has loaded.
            await Until(() => favorites.IsBusy ? null : favorites.MenuItems);
            return (page, favorites);
        }

        [Fact]
        public async Task FavouritesTickedAndSavedAreKeptByTheServer()
        {
            var (app, tab) = await SignInAsync();
            var (page, favorites) = await OpenFavoritesAsync(app, tab);
            var list = page.FindByName<Syncfusion.ListView.XForms.SfListView>("listView");

            // Favourites come first in the list, so TakeWhile reads the leading run of favourited
            // entries.
            Assert.Equal(new[] { "Alerts", "Online monitoring", "Route playback", "Vehicle list" }, favorites.MenuItems.TakeWhile(x => x.IsFavorited).Select(x => x.NameByCulture));
            // Tapping Settings adds it and tapping Alerts removes AlertOnlinePage, leaving four
            // favourites.
            Tap(list, favorites.MenuItems.Single(x => x.MenuKey == "SettingsPage"));
            Tap(list, favorites.MenuItems.Single(x => x.MenuKey == "AlertOnlinePage"));
            favorites.SaveCommand.Execute(null);
            await Until(() => AppHost.Shown(app) as MainPage);

            // Reads the favourites back from the service for this user, app type and "en-US",
            // which shows what the server kept.
            var kept = await PrismApplicationBase.Current.Container.Resolve<IHomeService>().GetMenuFavoriteAsync(StaticSettings.User.UserId, (int)App.AppType, "en-US");
            // The keys are sorted so the comparison does not depend on the order the server
            // returns.
            Assert.Equal(new[] { "ListVehiclePage", "OnlinePage", "RoutePage", "SettingsPage" }, kept.Where(x => x.IsFavorited).Select(x => x.MenuKey).OrderBy(x => x));
        }

        [Fact]
        public async Task FavouritesStopAtTheLimitAndTheTabsStayFavourites()
        {
            var (app, tab) = await SignInAsync();
            var (page, favorites) = await OpenFavoritesAsync(app, tab);
            var list = page.FindByName<Syncfusion.ListView.XForms.SfListView>("listView");
            string toast = null;
            // Only the last toast is kept; the limit message is expected to be the final one.
            MessagingCenter.Subscribe<object, string>(this, DisplayMessage.ToastMessage, (sender, message) => toast = message);

            // OnlinePage is a tab, and tapping it must leave it favourited.
            Tap(list, favorites.MenuItems.Single(x => x.MenuKey == "OnlinePage"));
            var others = favorites.MenuItems.Where(x => !x.IsFavorited).ToList();
            // Taps one more entry than there is room for; for example, with a MaxCount of 8 and 4
            // favourites it taps 5 entries, 4 fit, and the fifth is refused with the toast.
            foreach (var item in others.Take(favorites.MaxCount - favorites.FavoriteMenuItems.Count + 1))
            {
                Tap(list, item);
            }
            MessagingCenter.Unsubscribe<object, string>(this, DisplayMessage.ToastMessage);

            Assert.True(favorites.MenuItems.Single(x => x.MenuKey == "OnlinePage").IsFavorited);
            // The favourites stop at MaxCount in both the chosen list and the flags on the menu
            // entries.
            Assert.Equal(favorites.MaxCount, favorites.FavoriteMenuItems.Count);
            Assert.Equal(favorites.MaxCount, favorites.MenuItems.Count(x => x.IsFavorited));
            Assert.Equal("Error: " + MobileResource.Favorites_Message_Limit, toast);
        }

        /// <summary>Opens the notices from the title bar and waits for their first page.</summary>
        private static async Task<(NotificationPage Page, NotificationPageViewModel Notices)> OpenNoticesAsync(Application app, ViewModelBase tab)
        {
            // The notices open from a title bar command on the tab's view model.
            tab.PushToNoticePageCommand.Execute(null);
            var page = Assert.IsType<NotificationPage>(await Until(() => AppHost.Shown(app) as NotificationPage));
            var notices = (NotificationPageViewModel)page.BindingContext;
            await Until(() => notices.IsBusy ? null : notices.ListNotice);
            return (page, notices);
        }

        /// <summary>The user's notices as the stand-in server now lists them.</summary>
        private static Task<System.Collections.Generic.List<NotificationRespone>> NoticesOnTheServer()
        {
            // A PageSize of 50 reads all of the user's notices in a single page.
            return PrismApplicationBase.Current.Container.Resolve<INotificationService>().GetListNotification(new NotificationRequest { UserId = StaticSettings.User.UserId, PageSize = 50 });
        }

        [Fact]
        public async Task TheTitleBarOpensTheNoticesAndANoticeOpensReadWithItsFile()
        {
            var (app, tab) = await SignInAsync();
            var (page, notices) = await OpenNoticesAsync(app, tab);

            // Five unread notices with ids 1 to 5 are listed in order.
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, notices.ListNotice.Select(x => x.Id));
            Assert.All(notices.ListNotice, x => Assert.False(x.IsRead));
            // Taps the second row, the notice with id 2.
            Tap(page.FindByName<Syncfusion.ListView.XForms.SfListView>("listView"), notices.ListNotice[1]);
            var detail = Assert.IsType<NotificationDetailPage>(await Until(() => AppHost.Shown(app) as NotificationDetailPage));

            var notice = (NotificationDetailPageViewModel)detail.BindingContext;
            Assert.Equal("Hợp đồng gia hạn / Contract renewal", notice.Title);
            Assert.Contains("The renewal form is attached.", notice.Content);
            // Opening the notice has marked it read on the server.
            Assert.True((await NoticesOnTheServer()).Single(x => x.Id == 2).IsRead);
            var file = System.IO.Path.Combine(Xamarin.Essentials.FileSystem.CacheDirectory, "notification-2");
            // Deletes any cached copy first, so the text read below must come from this download.
            System.IO.File.Delete(file);
            notice.DowloadFileCommand.Execute(notice.FileAttach.Single());
            // Waits until the download is no longer busy before reading the file.
            await Until(() => notice.IsBusy ? null : notice);
            Assert.Equal("Renewal form: company, vehicles, period.", System.IO.File.ReadAllText(file));
        }

        [Fact]
        public async Task SwipedNoticesAreMarkedReadOrDeletedAndAllCanBeDeleted()
        {
            var (app, tab) = await SignInAsync();
            var (page, notices) = await OpenNoticesAsync(app, tab);
            var list = page.FindByName<Syncfusion.ListView.XForms.SfListView>("listView");

            var read = notices.ListNotice.Single(x => x.Id == 4);
            // Keeps the row's current swipe view so that a redraw can be detected.
            var unread = SwipeOf(list, read);
            SwipeAndTap(list, read, 0);
            // A different SwipeView instance means the row was drawn again after being marked
            // read.
            await Until(() => SwipeOf(list, read) is SwipeView drawn && drawn != unread ? drawn : null);
            SwipeAndTap(list, notices.ListNotice.Single(x => x.Id == 3), 1);
            // Waits until notice 3 has left the list after the delete action.
            await Until(() => notices.ListNotice.Any(x => x.Id == 3) ? null : notices);

            var kept = await NoticesOnTheServer();
            // Notice 3 is gone on the server, and here only notice 4 is read.
            Assert.Equal(new[] { 1, 2, 4, 5 }, kept.Select(x => x.Id));
            Assert.Equal(new[] { 4 }, kept.Where(x => x.IsRead).Select(x => x.Id));
            notices.DeleteAllNotificationCommand.Execute(null);
            // Waits for the list to empty after the delete-all, then checks that the server holds
            // none either.
            await Until(() => notices.ListNotice.Any() ? null : notices);
            Assert.Empty(await NoticesOnTheServer());
        }

        /// <summary>The swipe view of the item's row (a new one each time the row is drawn again).</summary>
        private static SwipeView SwipeOf(Syncfusion.ListView.XForms.SfListView list, object item)
        {
            // The SwipeView's content is a ContentView whose inner content is bound to the item;
            // returns null when that row is not drawn.
            return list.Descendants().OfType<SwipeView>().FirstOrDefault(x => (x.Content as ContentView)?.Content?.BindingContext == item);
        }

        /// <summary>Swipes the item's row open and taps one of its actions (0: mark read, 1: delete).</summary>
        private static void SwipeAndTap(Syncfusion.ListView.XForms.SfListView list, object item, int action)
        {
            var swipe = SwipeOf(list, item);
            // The first right item holds a grid whose children are the action buttons, indexed by
            // action.
            var actions = (Grid)((SwipeItemView)swipe.RightItems[0]).Content;
            var button = actions.Children[action];
            // Fires the button's tap recogniser directly, without animating the swipe open.
            button.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(button);
        }
    }
}
