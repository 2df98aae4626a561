/*
 * Tests the engine on/off page by signing in and opening it from the menu, then picking a vehicle
 * through the vehicle lookup page. OpenAsync returns the app together with the page's view model,
 * so each test can drive the commands directly. A command first opens a password popup, or a
 * warning popup if the vehicle is moving, and SendCommand checks the password. Results show up as
 * rows in ListEngineControl or as toast messages sent through MessagingCenter.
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
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xunit;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Tests
{
    /// <summary>Area 11: engine on/off commands from the home menu, confirmed with the user's password.</summary>
    public class EngineControlTests
    {
        /// <summary>
        /// Every wait in this class allows up to 10000 ms.
        /// </summary>
        private static Task Until(Func<bool> condition) => AppHost.Until(condition, 10000);

        /// <summary>
        /// Assert.IsType both checks and casts the binding context of the shown page, so a wrong
        /// page fails here with the actual type.
        /// </summary>
        private static T Shown<T>(Application app) => Assert.IsType<T>(AppHost.Shown(app).BindingContext);

        /// <summary>Signs in, picks "Engine control" in the title bar's menu, then the vehicle.</summary>
        private static async Task<(Application App, SendEngineControlViewModel Page)> OpenAsync(string code)
        {
            // Sign-in reuses the helper of VehicleOnlineTests, so both classes start from the same
            // signed-in state.
            var (app, _) = await VehicleOnlineTests.SignInAsync();
            await AppHost.OpenMenuItemAsync(app, "SendEngineControlPage");
            await Until(() => AppHost.Shown(app) is SendEngineControlPage);
            var page = Shown<SendEngineControlViewModel>(app);
            page.SelectVehicleCommand.Execute(null);
            await Until(() => AppHost.Shown(app) is VehicleLookUp);
            var picker = Shown<VehicleLookUpViewModel>(app);
            await Until(() => picker.ListVehicle.Any());
            // Single fails if no vehicle or more than one has the code, which guards the code the
            // test relies on.
            picker.TapListVehicleCommand.Execute(new ItemTappedEventArgs(picker.ListVehicle.Single(x => x.PrivateCode == code)));
            // This waits for both the return to the engine page and the applied selection, because
            // the picker closes before SelectedVehicle changes.
            await Until(() => AppHost.Shown(app) is SendEngineControlPage && page.SelectedVehicle.PrivateCode == code);
            return (app, page);
        }

        [Fact]
        public async Task ACommandIsSentWithTheUsersPasswordAndListedAWrongPasswordIsRefused()
        {
            var (app, page) = await OpenAsync("TAI-02");
            var toasts = new List<string>();
            // Toasts are caught through MessagingCenter. The finally block unsubscribes even when
            // an assert fails, so no handler outlives the test.
            MessagingCenter.Subscribe<object, string>(this, DisplayMessage.ToastMessage, (_, message) => toasts.Add(message));
            try
            {
                page.EngineOffCommand.Execute(null);
                // Single expects exactly one popup layout on the page.
                var popup = AppHost.Shown(app).Descendants().OfType<SfPopupLayout>().Single();
                Assert.True(popup.IsOpen);
                Assert.True(page.PasswordPopup);

                page.Password = "wrong";
                page.SendCommand.Execute(null);
                await Until(() => toasts.Any());
                // A wrong password gives one error toast, keeps the popup open and lists no
                // command.
                Assert.Equal("Error: Wrong password", toasts.Single());
                Assert.True(popup.IsOpen);
                Assert.Empty(page.ListEngineControl);

                page.Password = "Fleet@2024";
                page.SendCommand.Execute(null);
                await Until(() => page.ListEngineControl.Count == 1);
                // The right password closes the popup and lists the sent command.
                Assert.False(popup.IsOpen);
                var sent = page.ListEngineControl.Single();
                Assert.Equal(("29C-678.90", "Engine off", "Sent"), (sent.VehiclePate, sent.ActionStr, sent.StateStr));
            }
            finally
            {
                MessagingCenter.Unsubscribe<object, string>(this, DisplayMessage.ToastMessage);
            }
        }

        [Fact]
        public async Task AMovingVehicleIsWarnedOfFirstAndAnOfflineDeviceGetsNothing()
        {
            var (app, page) = await OpenAsync("KHACH-01");
            // Vehicle 1003 gets a non-zero velocity, so the next command sees it as moving.
            StaticSettings.ListVehicleOnline.Single(x => x.VehicleId == 1003).Velocity = 40;

            page.EngineOnCommand.Execute(null);
            // For a moving vehicle the warning comes first and the password popup waits.
            Assert.True(page.WarningPopup);
            Assert.False(page.PasswordPopup);
            Assert.Contains(AppHost.Shown(app).Descendants().OfType<Label>(), x => x.Text == "Sending an engine command to a moving vehicle can be dangerous." && x.IsVisible);
            page.CloseCommand.Execute(null);
            // Closing the warning moves on to the password popup.
            Assert.True(page.PasswordPopup);

            page.Password = "Fleet@2024";
            page.SendCommand.Execute(null);
            await Until(() => page.ListEngineControl.Count == 1);
            // A command to an offline device is still listed, with a state saying it was not sent.
            Assert.Equal(("Engine on", "Device offline, not sent"), (page.ListEngineControl[0].ActionStr, page.ListEngineControl[0].StateStr));
        }
    }
}
