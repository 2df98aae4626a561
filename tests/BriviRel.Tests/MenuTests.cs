using System;
using System.Linq;
using System.Threading.Tasks;
using ApiServer;
using BriviRel.Core;
using BriviRel.Core.ViewModels;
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
        /// <summary>A screen with the title bar, as the tabs have it: it keeps what comes back to it.</summary>
        private class TitleBarHostPage : ContentPage { }

        private class TitleBarHostViewModel : ViewModelBase
        {
            public TitleBarHostViewModel(INavigationService navigationService) : base(navigationService) { }

            public INavigationParameters Returned { get; private set; }

            public override void OnNavigatedTo(INavigationParameters parameters) => Returned = parameters;
        }

        private class Host : IPlatformInitializer
        {
            public void RegisterTypes(IContainerRegistry containerRegistry)
            {
                containerRegistry.RegisterForNavigation<TitleBarHostPage, TitleBarHostViewModel>();
            }
        }

        /// <summary>Starts the app, signs the user in at a fresh stand-in server and shows the title bar's screen.</summary>
        private static async Task<(SyviNex App, TitleBarHostViewModel Host)> SignInAsync(string userName, string password)
        {
            Environment.SetEnvironmentVariable("BRIVIREL_API_URL", await ApiServerHost.StartAsync());
            AppHost.ClearSettings();
            StaticSettings.ClearStaticSettings();
            var app = new SyviNex(new Host());
            var container = PrismApplicationBase.Current.Container;
            StaticSettings.User = await container.Resolve<IAuthenticationService>().Login(new LoginRequest { UserName = userName, Password = password, AppID = (int)App.AppType });
            await container.Resolve<INavigationService>().NavigateAsync("/NavigationPage/TitleBarHostPage");
            return (app, (TitleBarHostViewModel)AppHost.Shown(app).BindingContext);
        }

        private static async Task<T> Until<T>(Func<T> value) where T : class
        {
            for (var i = 0; i < 100 && value() == null; i++)
            {
                await Task.Delay(20);
            }
            return value();
        }

        [Fact]
        public async Task TheTitleBarOpensTheServersMenuAndTheChosenItemComesBack()
        {
            var (app, host) = await SignInAsync("demo", "Fleet@2024");

            host.PushMenuItemLookUpPageCommand.Execute(null);
            var page = Assert.IsType<MenuItemLookUpPage>(await Until(() => AppHost.Shown(app) as MenuItemLookUpPage));
            var menu = Assert.IsType<MenuItemLookUpViewModel>(page.BindingContext);
            await Until(() => menu.ListMenuItems.Any() ? menu.ListMenuItems : null);

            Assert.Contains(menu.ListMenuItems, x => x.MenuKey == "SettingsPage" && x.NameByCulture == "Settings");
            Assert.DoesNotContain(menu.ListMenuItems, x => x.MenuKey == "KpiDriverMainPage");
            Assert.Equal("Alerts", menu.ListMenuItems.First().NameByCulture);
            var settings = menu.ListMenuItems.Single(x => x.MenuKey == "SettingsPage");
            menu.SelectMenuItemCommand.Execute(new ItemTappedEventArgs(settings));

            var returned = await Until(() => host.Returned?.ContainsKey("MenuItem") == true ? host.Returned : null);
            Assert.Same(settings, returned.GetValue<HomeMenuItemViewModel>("MenuItem"));
            Assert.IsType<TitleBarHostPage>(AppHost.Shown(app));
        }
    }
}
