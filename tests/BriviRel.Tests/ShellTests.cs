/*
 * Checks the main page's account tab after a sign-in made through the sign-in page: the user data
 * it shows, its menu navigation and the title bar commands. SignInAsync reuses
 * VehicleOnlineTests.SignInAsync and takes the one AccountPage among the main page's tabs. Each
 * test then runs a command and polls AppHost.Shown until the expected page is on top.
 */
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
        /// <summary>Signs the user in on the sign-in page, as the app is used, and gives the main page's account tab.</summary>
        private static async Task<(Application App, AccountViewModel Account)> SignInAsync()
        {
            var (app, _) = await VehicleOnlineTests.SignInAsync();
            // Single fails if the main page has no account tab or more than one.
            var account = ((MainPage)app.MainPage).Children.OfType<AccountPage>().Single();
            return (app, Assert.IsType<AccountViewModel>(account.BindingContext));
        }

        [Fact]
        public async Task AfterSignInTheAccountTabShowsTheUserAndOpensItsMenu()
        {
            var (app, account) = await SignInAsync();

            Assert.Equal("Nguyễn Văn An", account.UserInfo.FullName);
            Assert.True(account.IsShowPhoneNumber);
            // The settings item is found by the end of its Url, so it must be the only item ending
            // that way.
            var settings = account.MenuItems.Single(x => x.Url.EndsWith("/SettingsPage"));
            account.NavigateCommand.Execute(new ItemTappedEventArgs(settings));

            await AppHost.Until(() => AppHost.Shown(app) is SettingsPage, 10000);
        }

        [Fact]
        public async Task TitleBarButtonsOpenTheirPages()
        {
            var (app, account) = await SignInAsync();
            var buttons = new (System.Windows.Input.ICommand Command, Type Page)[]
            {
                (account.SelectCompanyCommand, typeof(CompanyLookUpKeyword)),
                (account.PushToNoticePageCommand, typeof(NotificationPage)),
                (account.PushToAleartPageCommand, typeof(AlertOnlinePage)),
                (account.PushToSOSPageCommand, typeof(SOSPage)),
                (account.PushSupportPageCommand, typeof(SupportClientPage)),
                (account.SelectVehicleGroupCommand, typeof(VehicleGroupLookUp))
            };

            foreach (var (command, page) in buttons)
            {
                command.Execute(null);
                // Exact type equality is required, so a page derived from the expected type does
                // not count.
                await AppHost.Until(() => AppHost.Shown(app).GetType() == page, 10000);
                // The page is popped without animation so that the next button starts again from
                // the main page.
                await app.MainPage.Navigation.PopModalAsync(false);
            }
        }
    }
}
