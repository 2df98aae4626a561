/*
 * Drives app start-up and its push and theme hooks through the headless AppHost, then checks the
 * Settings flags and the page each path leaves behind. The first three tests clear settings before
 * Start, so flags written by an earlier test cannot choose the start-up branch. The theme test
 * reuses the signed-in session from VehicleOnlineTests.
 */
using System.Collections.Generic;
using System.Linq;
using BriviRel.Core;
using BriviRel.Core.Themes;
using BriviRel.Core.Views;
using Plugin.FirebasePushNotification;
using Prism;
using Prism.Events;
using Prism.Ioc;
using Xamarin.Forms;
using Xunit;

namespace BriviRel.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstInstallSetsUpLocalDataThenShowsLogin()
        {
            // Starts from empty settings, so the asserted flags come only from what Start writes.
            AppHost.ClearSettings();

            var app = AppHost.Start();

            Assert.True(Settings.IsFistInstallApp);
            Assert.False(Settings.IsChangeDataLocalDB);
            Assert.IsType<LoginPage>(AppHost.Shown(app));
        }

        [Fact]
        public void ChangedLocalDataIsSetUpAgainBeforeLogin()
        {
            AppHost.ClearSettings();
            // Both flags set stand for an installed app whose local data must be set up again;
            // start-up is expected to reset IsChangeDataLocalDB before showing login.
            Settings.IsFistInstallApp = true;
            Settings.IsChangeDataLocalDB = true;

            var app = AppHost.Start();

            Assert.False(Settings.IsChangeDataLocalDB);
            Assert.IsType<LoginPage>(AppHost.Shown(app));
        }

        [Fact]
        public void TheStartedAppKeepsThePushTokenAndTheReceivedAndOpenedNotifications()
        {
            AppHost.ClearSettings();
            AppHost.Start();
            var opened = false;
            // Subscribes after Start so the handler is on the aggregator of the running app's
            // container; opened turns true only when the opened event is published.
            PrismApplicationBase.Current.Container.Resolve<IEventAggregator>().GetEvent<FireBaseNotificationOpenedEvent>().Subscribe(_ => opened = true);
            // The cast reaches the concrete RefreshToken, Receive and Open methods, which raise
            // the plugin events the started app handles.
            var push = (FirebasePushNotification)CrossFirebasePushNotification.Current;

            push.RefreshToken("token-1");
            Assert.Equal("token-1", Settings.CurrentFirebaseToken);

            // A received payload fills all three Settings fields but publishes nothing; only Open
            // publishes the event.
            push.Receive(new Dictionary<string, object> { { "Types", "2" }, { "Value", "AL-1" }, { "Title", "Alert" } });
            Assert.Equal(("2", "AL-1", "Alert"), (Settings.ReceivedNotificationType, Settings.ReceivedNotificationValue, Settings.ReceivedNotificationTitle));
            Assert.False(opened);

            push.Open(new Dictionary<string, object> { { "Types", "3" }, { "Value", "N-7" } });
            // A payload without a Title leaves ReceivedNotificationTitle empty instead of keeping
            // the earlier "Alert".
            Assert.Equal(("3", "N-7", ""), (Settings.ReceivedNotificationType, Settings.ReceivedNotificationValue, Settings.ReceivedNotificationTitle));
            Assert.True(opened);

            // A force update only sets its flag, and an opened one is not published.
            opened = false;
            push.Open(new Dictionary<string, object> { { "Types", "5" }, { "Value", "2.0" } });
            Assert.True(Settings.IsUpdateApp);
            Assert.Equal("N-7", Settings.ReceivedNotificationValue);
            Assert.False(opened);
        }

        [Fact]
        public async System.Threading.Tasks.Task AThemeChangeKeepsTheHeadsPaletteAndThePagesStillOpen()
        {
            var (app, _) = await VehicleOnlineTests.SignInAsync();
            var themes = PrismApplicationBase.Current.Container.Resolve<IThemeServices>();

            // ChangeTheme returns true when it applies the theme; switching back to Light lets the
            // resources be compared with a fresh LightColor dictionary.
            Assert.True(themes.ChangeTheme(Theme.Dark));
            Assert.Contains(Application.Current.Resources.MergedDictionaries, x => x is BriviRel.Styles.DarkColor);
            Assert.Equal(Theme.Dark, Settings.CurrentTheme);
            Assert.True(themes.ChangeTheme(Theme.Light));

            Assert.Equal(new BriviRel.Styles.LightColor()["PrimaryColor"], Application.Current.Resources["PrimaryColor"]);
            // Opening a menu page after two theme swaps shows that navigation still works.
            await AppHost.OpenMenuItemAsync(app, "SOSPage");
            await AppHost.Until(() => AppHost.Shown(app) is SOSPage, 10000);
        }
    }
}
