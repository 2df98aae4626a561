/*
 * Opens a vehicle's detail page from the list tab's vehicle popup and checks the texts its labels
 * show, once for a vehicle without a camera and once for one with a camera. Both tests reuse
 * VehicleListTests to open the list and tap a vehicle, then go back through the navigation service
 * with the VehicleDetail menu key as a parameter, after which the detail page is shown. The first
 * test also posts a new position to the test server and refreshes, so the page has to read the
 * vehicle again.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using BriviRel.Core;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using Prism;
using Prism.Ioc;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xunit;

namespace BriviRel.Tests
{
    /// <summary>Area 11: a vehicle's detail, from the vehicle popup of the list tab.</summary>
    public class VehicleDetailTests
    {
        private static Task Until(Func<bool> condition) => AppHost.Until(condition, 10000);

        [Fact]
        public async Task TheVehiclePopupsDetailOfAVehicleWithoutCameraOpensItsStatusAndDeviceTabs()
        {
            var (app, server, page, list) = await VehicleListTests.OpenListAsync();
            await VehicleListTests.TapVehicleAsync(page, list, "TAI-02");
            // Going back leaves the popup with MenuPageItem set to VehicleDetail; the page beneath
            // reacts by opening the detail.
            await PrismApplicationBase.Current.Container.Resolve<INavigationService>().GoBackAsync(new NavigationParameters { { "MenuPageItem", MenuKeyType.VehicleDetail } });

            await Until(() => AppHost.Shown(app) is VehicleDetailPage);
            var detail = (VehicleDetailPage)AppHost.Shown(app);
            var model = Assert.IsType<VehicleDetailViewModel>(detail.BindingContext);
            // Label texts are gathered from the whole page tree, so the checks hold wherever the
            // tabs place the plate and the number.
            var shown = detail.Descendants().OfType<Label>().Select(x => x.Text).ToList();
            Assert.Contains("29C-678.90", shown);
            Assert.Contains("860000000001002", shown);
            Assert.Equal("TAI-02", model.Title);

            // The title bar's refresh reads the vehicle again from the server.
            var report = await new HttpClient().PostAsJsonAsync($"{server}api/vehicleonline/position", new { VehicleId = 1002, Lat = 21.04, Lng = 105.84, Velocity = 77, State = 1 });
            // A failed post would leave the old velocity in place and make the wait below time
            // out, so the failure is reported here first.
            report.EnsureSuccessStatusCode();
            model.RefeshCommand.Execute(null);
            // The posted Velocity of 77 must show with its unit once the refresh has read the
            // vehicle again.
            await Until(() => detail.Descendants().OfType<Label>().Any(x => x.Text == "77 km/h"));
        }

        [Fact]
        public async Task TheVehiclePopupsDetailOfACameraVehicleAddsTheCameraTab()
        {
            var (app, _, page, list) = await VehicleListTests.OpenListAsync();
            await VehicleListTests.TapVehicleAsync(page, list, "TAI-01");
            await PrismApplicationBase.Current.Container.Resolve<INavigationService>().GoBackAsync(new NavigationParameters { { "MenuPageItem", MenuKeyType.VehicleDetail } });

            // TAI-01 has a camera, so the detail opens as VehicleDetailCameraPage instead of
            // VehicleDetailPage.
            await Until(() => AppHost.Shown(app) is VehicleDetailCameraPage);
            // Single makes the test fail unless the page holds exactly one camera tab.
            var camera = AppHost.Shown(app).Descendants().OfType<JalraVanDetailTab>().Single();
            var shown = camera.Descendants().OfType<Label>().Select(x => x.Text).ToList();
            Assert.Contains("29C-123.45_C", shown);
            Assert.Contains("860000000001001", shown);
        }
    }
}
