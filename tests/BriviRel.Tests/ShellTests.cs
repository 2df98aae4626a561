using System;
using System.Linq;
using System.Threading.Tasks;
using ApiServer;
using BriviRel.Core;
using BriviRel.Core.Models;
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
    /// <summary>The shell after sign-in: the main page, its account tab and the title bar's buttons.</summary>
    public class ShellTests
    {
        // Pages of later areas, stood in for under their names until they are in the build; the
        // app's own registration, which comes after, takes the name over.
        private class AlertOnlineAsked : ContentPage { }
        private class SupportClientAsked : ContentPage { }
        private class VehicleGroupLookUpAsked : ContentPage { }

        private class LaterPages : IPlatformInitializer
        {
            public void RegisterTypes(IContainerRegistry containerRegistry)
            {
                containerRegistry.RegisterForNavigation<AlertOnlineAsked>("AlertOnlinePage");
                containerRegistry.RegisterForNavigation<SupportClientAsked>("SupportClientPage");
                containerRegistry.RegisterForNavigation<VehicleGroupLookUpAsked>("VehicleGroupLookUp");
            }
        }

        /// <summary>Starts the app, signs the user in at the stand-in server and goes to "/MainPage" as the app does.</summary>
        private static async Task<(SyviNex App, AccountViewModel Account)> SignInAsync(string userName, string password)
        {
            Environment.SetEnvironmentVariable("BRIVIREL_API_URL", await ApiServerHost.StartAsync());
            AppHost.ClearSettings();
            StaticSettings.ListVehicleOnline = null;
            var app = new SyviNex(new LaterPages());
            var container = PrismApplicationBase.Current.Container;
            StaticSettings.User = await container.Resolve<IAuthenticationService>().Login(new LoginRequest { UserName = userName, Password = password, AppID = (int)App.AppType });
            await container.Resolve<INavigationService>().NavigateAsync("/MainPage");
            var main = Assert.IsType<MainPage>(AppHost.Shown(app));
            var account = main.Children.OfType<AccountPage>().Single();
            return (app, Assert.IsType<AccountViewModel>(account.BindingContext));
        }

        private static Type Registered(string name) => Prism.Navigation.PageNavigationRegistry.GetPageType(name);

        [Fact]
        public async Task AfterSignInTheAccountTabShowsTheUserAndOpensItsMenu()
        {
            var (app, account) = await SignInAsync("demo", "Fleet@2024");

            Assert.Equal("Nguyễn Văn An", account.UserInfo.FullName);
            Assert.True(account.IsShowPhoneNumber);
            var settings = account.MenuItems.Single(x => x.Url.EndsWith("/SettingsPage"));
            account.NavigateCommand.Execute(new ItemTappedEventArgs(settings));
            await Task.Delay(50);

            Assert.IsType(Registered("SettingsPage"), AppHost.Shown(app));
        }

        [Fact]
        public async Task TitleBarButtonsOpenTheirPages()
        {
            var (app, account) = await SignInAsync("demo", "Fleet@2024");
            var buttons = new (System.Windows.Input.ICommand Command, string Page)[]
            {
                (account.SelectCompanyCommand, "CompanyLookUpKeyword"),
                (account.PushToNoticePageCommand, "NotificationPage"),
                (account.PushToAleartPageCommand, "AlertOnlinePage"),
                (account.PushToSOSPageCommand, "SOSPage"),
                (account.PushSupportPageCommand, "SupportClientPage"),
                (account.SelectVehicleGroupCommand, "VehicleGroupLookUp")
            };

            foreach (var (command, page) in buttons)
            {
                command.Execute(null);
                await Task.Delay(50);
                Assert.IsType(Registered(page), AppHost.Shown(app));
                await app.MainPage.Navigation.PopModalAsync(false);
            }
        }
    }
}
