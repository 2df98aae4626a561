/*
 * Calls the sign-in and home-menu services resolved from the app's container, with no page in
 * between. They run against a server started for the test, whose address is put in an environment
 * variable before the app starts.
 */
using System;
using System.Threading.Tasks;
using ApiServer;
using BriviRel.Core;
using BriviRel.Entities;
using BriviRel.Service;
using Prism;
using Prism.Ioc;
using Xunit;

namespace BriviRel.Tests
{
    public class ServiceTests
    {
        [Fact]
        public async Task SignInAndHomeMenuGoThroughTheServiceLayerToTheServer()
        {
            Environment.SetEnvironmentVariable("BRIVIREL_API_URL", await ApiServerHost.StartAsync());
            AppHost.ClearSettings();
            AppHost.Start();
            var container = PrismApplicationBase.Current.Container;
            var authentication = container.Resolve<IAuthenticationService>();

            var user = await authentication.Login(new LoginRequest { UserName = "demo", Password = "Fleet@2024", AppID = (int)App.AppType, FirebaseToken = "token" });
            // This password differs from the right one only in the case of its first letter, so
            // the test expects passwords to be compared case-sensitively.
            var wrong = await authentication.Login(new LoginRequest { UserName = "demo", Password = "fleet@2024", AppID = (int)App.AppType });
            var menu = await container.Resolve<IHomeService>().GetHomeMenuAsync((int)App.AppType, "en-US");

            Assert.Equal(LoginStatus.Success, user.Status);
            Assert.Equal("Nguyễn Văn An", user.FullName);
            Assert.Equal(4201, user.XNCode);
            Assert.Equal(LoginStatus.WrongUserNameOrPassword, wrong.Status);
            // A failed sign-in carries an empty user id.
            Assert.Equal(Guid.Empty, wrong.UserId);
            Assert.Contains(menu, x => x.MenuKey == "SettingsPage" && x.NameByCulture == "Settings");
            Assert.DoesNotContain(menu, x => x.MenuKey == "KpiDriverMainPage");
        }
    }
}
