using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using ApiServer;
using BriviRel.Core;
using BriviRel.Core.Helpers;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using BriviRel.Entities;
using Prism;
using Prism.Events;
using Prism.Ioc;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;

namespace BriviRel.Tests
{
    /// <summary>Area 2: the vehicles online loaded after sign-in, and their changes from the hub.</summary>
    public class VehicleOnlineTests
    {
        private static Task Until(Func<bool> condition) => AppHost.Until(condition, 10000);

        /// <summary>Signs in on the sign-in page as the user does, until the main page has loaded the vehicles and told the tabs.</summary>
        internal static async Task<(Application App, string Server)> SignInAsync(string userName = "demo", string password = "Fleet@2024", Action<IContainerRegistry> register = null, bool keepSettings = false)
        {
            var server = await ApiServerHost.StartAsync();
            Environment.SetEnvironmentVariable("BRIVIREL_API_URL", server);
            if (!keepSettings)
            {
                AppHost.ClearSettings();
            }
            StaticSettings.ClearStaticSettings();
            StaticSettings.ListVehicleOnline = null;
            await PopupNavigation.Instance.PopAllAsync();
            HeadlessPlatform.Answers.Clear();
            var app = register == null ? AppHost.Start() : AppHost.Start(register);
            var login = (LoginPageViewModel)AppHost.Shown(app).BindingContext;
            login.UserName.Value = userName;
            login.Password.Value = password;
            var reloaded = false;
            PrismApplicationBase.Current.Container.Resolve<IEventAggregator>().GetEvent<OnReloadVehicleOnline>().Subscribe(_ => reloaded = true);
            login.LoginCommand.Execute(null);
            await Until(() => app.MainPage is MainPage && reloaded);
            return (app, server);
        }

        [Fact]
        public async Task SignInLoadsTheCompanysVehiclesAndTheHubBringsTheirMoves()
        {
            VehicleOnline received = null;
            var (_, server) = await SignInAsync();
            var events = PrismApplicationBase.Current.Container.Resolve<IEventAggregator>();
            events.GetEvent<ReceiveSendCarEvent>().Subscribe(x => received = x);

            Assert.Equal(new long[] { 1001, 1002, 1003, 1004, 1005, 1008 }, StaticSettings.ListVehicleOnline.Select(x => x.VehicleId).OrderBy(x => x));
            var moving = StaticSettings.ListVehicleOnline.Single(x => x.VehicleId == 1001);
            Assert.Equal("ic_marker_1_moving.png", moving.IconImage);
            Assert.Equal((int)DeviceStatus.NoConnect, StaticSettings.ListVehicleOnline.Single(x => x.VehicleId == 1003).SortOrder);
            Assert.True(CompanyConfigurationHelper.VehicleOnlineAddressEnabled);
            Assert.Equal(new[] { "29C-123.45_C", "29B-333.44_C" }, StaticSettings.ListBACameraPackage.Select(x => x.VehiclePlate));

            // A device reports 1002 moving: the hub sends the change, which reaches the loaded list and the views.
            using var client = new HttpClient();
            var report = await client.PostAsJsonAsync($"{server}api/vehicleonline/position", new { VehicleId = 1002, Lat = 21.04, Lng = 105.84, Velocity = 95, State = 1 });
            report.EnsureSuccessStatusCode();
            await Until(() => received?.VehicleId == 1002);
            var changed = StaticSettings.ListVehicleOnline.Single(x => x.VehicleId == 1002);
            Assert.Equal(21.04, changed.Lat);
            Assert.Equal(95, changed.Velocity);
            Assert.Equal("ic_marker_1_overspeed.png", changed.IconImage);
        }
    }
}
