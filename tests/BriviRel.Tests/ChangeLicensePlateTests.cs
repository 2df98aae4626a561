/*
 * Opens the vehicle list, taps a vehicle to bring up its info sheet as a popup, and picks the
 * plate change from the sheet's "more" features. It then checks both outcomes. An empty new plate
 * gives an error toast and no notification view. A filled one sends a support request, which the
 * support-issue service then lists under the plate-change category, carrying the vehicle's current
 * plate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core;
using BriviRel.Core.Helpers;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using BriviRel.Entities;
using BriviRel.Service;
using Prism;
using Prism.Ioc;
using Rg.Plugins.Popup.Services;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xunit;

namespace BriviRel.Tests
{
    /// <summary>Area 11: a vehicle's plate change, from the "more" menu of the vehicle's sheet in the list.</summary>
    public class ChangeLicensePlateTests
    {
        private static Task Until(Func<bool> condition) => AppHost.Until(condition, 10000);

        [Fact]
        public async Task ThePlateChangeOfTheVehicleIsSentAsASupportRequestAndAnEmptyPlateIsRefused()
        {
            var (app, _, page, list) = await VehicleListTests.OpenListAsync();
            await VehicleListTests.TapVehicleAsync(page, list, "TAI-02");
            // The tap shows the vehicle's sheet as the top popup; its features load afterwards,
            // hence the wait below.
            var sheet = (VehicleInfoViewModel)PopupNavigation.Instance.PopupStack.Last().BindingContext;
            await Until(() => sheet.AllListfeatures.Any());
            sheet.MoreMenuCommand.Execute(null);
            // Searches the items of every feature group; Single fails if the plate-change key is
            // missing or repeated.
            sheet.NavigativeCommand.Execute(sheet.AllListfeatures.SelectMany(x => x.FeaturesItem).Single(x => x.MenuKey == "ChangeLicensePlate"));

            await Until(() => AppHost.Shown(app) is ChangeLicensePlate);
            var change = Assert.IsType<ChangeLicensePlateViewModel>(AppHost.Shown(app).BindingContext);
            Assert.Equal("29C-678.90", change.LicensePlateNow);
            // Toasts go out through MessagingCenter, so a subscription collects them here.
            var toasts = new List<string>();
            MessagingCenter.Subscribe<object, string>(this, DisplayMessage.ToastMessage, (_, message) => toasts.Add(message));
            try
            {
                change.PushNotificationSupportPageCommand.Execute(null);
                await Until(() => toasts.Any());
                Assert.Equal("Error: Vui lòng nhập biển kiểm soát mới", toasts.Single());
                Assert.False(change.INotificationView);
            }
            finally
            {
                // Unsubscribing in finally keeps later tests from adding to this list even if an
                // assertion fails.
                MessagingCenter.Unsubscribe<object, string>(this, DisplayMessage.ToastMessage);
            }

            change.LicensePlateNew = "29C-999.99";
            change.PushNotificationSupportPageCommand.Execute(null);
            // INotificationView turning true marks the request as sent.
            await Until(() => change.INotificationView);
            // Looks for the current user's plate-change issues in a two-hour window around now, so
            // only this test's request should match.
            var issues = await PrismApplicationBase.Current.Container.Resolve<ISupportIssueService>().GetListIssueByFilter(new IssueFilterRequest
            {
                UserID = StaticSettings.User.UserId, SupportCategoryCode = "DOIBIEN", FromDate = DateTime.Now.AddHours(-1), ToDate = DateTime.Now.AddHours(1), LanguageID = 2
            });
            // Assert.Single requires exactly one issue; its plate is the one before the change,
            // not the new one.
            Assert.Equal("29C-678.90", Assert.Single(issues).VehiclePlate);
        }
    }
}
