/*
 * Drives the camera-channel setup as the user does: sign in, open support from the account tab,
 * take its camera-channel shortcut, pick a vehicle, then work the per-channel rows, the
 * channel-name list and its add or edit form. The shown page is looked up on the popup stack
 * first, since a popup covers the page under it. Saved results are read back from
 * IChangeCameraChannelService rather than from the view model. Alerts are awaited in
 * HeadlessPlatform.Shown, and confirmations are answered in advance by queueing into
 * HeadlessPlatform.Answers before the command that asks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using BriviRel.Entities;
using BriviRel.Service;
using Prism;
using Prism.Ioc;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Tests
{
    /// <summary>Area 7: the channel names and a vehicle's channel setup, from support's "change camera channel" (ChangeCameraChannelPage and the pages it opens).</summary>
    public class CameraChannelTests
    {
        private static Task Until(Func<bool> condition) => AppHost.Until(condition, 10000);

        /// <summary>
        /// Runs on the UI thread; the cast gives ?? a common Page type, so the top popup wins and
        /// the modal or navigation page is only the fallback.
        /// </summary>
        private static Page Shown(Application app) => HeadlessPlatform.Invoke(() => (Page)PopupNavigation.Instance.PopupStack.LastOrDefault() ?? AppHost.Shown(app));

        private static async Task<T> ShownAsync<T>(Application app) where T : class
        {
            // Assigning inside the condition keeps the view model the condition saw, so on return
            // it is never null: Until fails the test on timeout instead of falling through.
            T viewModel = null;
            await Until(() => (viewModel = Shown(app).BindingContext as T) != null);
            return viewModel;
        }

        /// <summary>Signs in, opens support from the account tab and its camera-channel shortcut, and picks the vehicle.</summary>
        private static async Task<(Application App, ChangeCameraChannelViewModel Setup)> OpenSetupAsync(string code)
        {
            var (app, _) = await VehicleOnlineTests.SignInAsync();
            // The main page's tabs hold exactly one AccountPage, or Single fails; only its base
            // view model is needed for the support command.
            var account = ((MainPage)AppHost.Shown(app)).Children.OfType<AccountPage>().Single().BindingContext as ViewModelBase;
            account.PushSupportPageCommand.Execute(null);
            (await ShownAsync<SupportIssueViewModel>(app)).PushChangeCameraChannelPageCommand.Execute();
            var setup = await ShownAsync<ChangeCameraChannelViewModel>(app);
            // Checks the view model is bound to the expected page, not merely present on some
            // page.
            Assert.IsType<ChangeCameraChannelPage>(Shown(app));
            setup.SelectSupportVehicleCommand.Execute();
            var vehicles = await ShownAsync<SelectVehicleViewModel>(app);
            // The vehicle list loads after its page shows, so the wait comes before picking.
            await Until(() => vehicles.ListVehicle.Count > 0);
            // Picking by private code; Single fails if the code is missing or listed twice.
            vehicles.SelectVehicleCommand.Execute(new ItemTappedEventArgs(vehicles.ListVehicle.Single(x => x.PrivateCode == code)));
            // Waits for both the return to the setup page and the picked vehicle's rows, which
            // arrive after the navigation back.
            await Until(() => Shown(app) is ChangeCameraChannelPage && setup.ListVehicleCameraConfig.ListConfig.Count > 0);
            return (app, setup);
        }

        /// <summary>Opens the channel names for the row.</summary>
        private static async Task<SelectCameraChannelCategoryViewModel> OpenNamesAsync(Application app, ChangeCameraChannelViewModel setup, int channel)
        {
            // Single fails unless exactly one row has the channel number.
            setup.SelectCameraChannelCategoryCommand.Execute(setup.ListVehicleCameraConfig.ListConfig.Single(x => x.Channel == channel));
            var names = await ShownAsync<SelectCameraChannelCategoryViewModel>(app);
            await Until(() => names.ListCameraChannelCategory.Count > 0);
            return names;
        }

        /// <summary>
        /// Taking the opening as an action lets add and edit share one wait; the form's view model
        /// is read only once its page is on top.
        /// </summary>
        private static async Task<ModifyCameraChannelCategoryViewModel> OpenFormAsync(Application app, Action open)
        {
            open();
            await Until(() => Shown(app) is ModifyCameraChannelCategoryPage);
            return (ModifyCameraChannelCategoryViewModel)Shown(app).BindingContext;
        }

        /// <summary>
        /// Asks the service directly, with company id 101 fixed, so assertions see what was stored
        /// and not the view model's copy.
        /// </summary>
        private static Task<VehicleCameraConfigResponse> ConfigOfAsync(long vehicleId) =>
            PrismApplicationBase.Current.Container.Resolve<IChangeCameraChannelService>().GetListVehicleCameraConfig(new VehicleCameraConfigRequest { VehicleId = vehicleId, CompanyID = 101 });

        [Fact]
        public async Task ANewChannelNameIsGivenToAChannelSavedAndCopiedToAnotherVehicle()
        {
            var (app, setup) = await OpenSetupAsync("KHACH-02");
            // Eight rows come back for this vehicle, and the first already carries a name.
            Assert.Equal(8, setup.ListVehicleCameraConfig.ListConfig.Count);
            Assert.Equal("Cabin", setup.ListVehicleCameraConfig.ListConfig[0].ChannelCategoryName);
            Assert.True(setup.IsShowCopyButton);

            var names = await OpenNamesAsync(app, setup, 2);
            // Three names exist before the add; the wait below expects a fourth.
            Assert.Equal(new[] { "Cabin", "Thùng hàng", "Trước xe" }, names.ListCameraChannelCategory.Select(x => x.Name));
            var form = await OpenFormAsync(app, () => names.AddCameraChannelCategoryCommand.Execute());
            form.SelectedCameraChannelCategory.Code = "REAR";
            form.SelectedCameraChannelCategory.Name = "Sau xe";
            form.SaveCameraChannelCategoryCommand.Execute();
            // Waits for both the form closing and the new name being listed, since saving and
            // reloading the list happen after navigation.
            await Until(() => Shown(app) is SelectCameraChannelCategoryPage && names.ListCameraChannelCategory.Count == 4);

            // Tapping a name sets it on the row opened at 272 and returns to the setup page.
            names.SelectCameraChannelCategoryCommand.Execute(new ItemTappedEventArgs(names.ListCameraChannelCategory.Single(x => x.Name == "Sau xe")));
            await Until(() => Shown(app) is ChangeCameraChannelPage);
            var rear = setup.ListVehicleCameraConfig.ListConfig.Single(x => x.Channel == 2);
            Assert.Equal("Sau xe", rear.ChannelCategoryName);
            setup.CheckVideoCommand.Execute(rear);
            // Counts the messages shown so far, so the wait below matches only a success message
            // from this save and not one from an earlier step.
            var shown = HeadlessPlatform.Shown.Count;
            setup.SaveVehicleCameraConfigCommand.Execute();
            await Until(() => HeadlessPlatform.Shown.Skip(shown).Any(x => x.Contains("Lưu cấu hình phương tiện thành công")));
            var saved = (await ConfigOfAsync(1004)).ListConfig.Single(x => x.Channel == 2);
            // The tuple compares the saved name together with video on and image off.
            Assert.Equal(("Sau xe", true, false), (saved.ChannelCategoryName, saved.IsVideo, saved.IsImage));

            // The setup copied to TAI-01, for the channels its camera has.
            setup.PushCopyVehicleCameraConfigPageCommand.Execute();
            var copy = await ShownAsync<SelectMultiVehicleViewModel>(app);
            // The copy list holds both vehicles, including the one being copied from.
            Assert.Equal(new[] { "KHACH-02", "TAI-01" }, copy.ListVehicle.Select(x => x.PrivateCode));
            copy.CheckListVehicleCommand.Execute(new ItemTappedEventArgs(copy.ListVehicle.Single(x => x.PrivateCode == "TAI-01")));
            // Ticking TAI-01 and confirming performs the copy and returns to the setup page.
            copy.SelectListVehicleCommand.Execute();
            await Until(() => Shown(app) is ChangeCameraChannelPage);
            // Only four rows come back for the target vehicle, and the new name sits in the
            // second, matching channel 2 of the source.
            Assert.Equal(new[] { "Cabin", "Sau xe", "", "" }, (await ConfigOfAsync(1001)).ListConfig.Select(x => x.ChannelCategoryName));
        }

        [Fact]
        public async Task ANameIsRefusedEmptyOrTakenAndOnlyANameNoChannelHoldsIsDeleted()
        {
            var (app, setup) = await OpenSetupAsync("KHACH-02");
            var names = await OpenNamesAsync(app, setup, 2);

            var form = await OpenFormAsync(app, () => names.AddCameraChannelCategoryCommand.Execute());
            form.SelectedCameraChannelCategory.Code = "REAR";
            // A code with no name is refused with the empty-name message.
            form.SaveCameraChannelCategoryCommand.Execute();
            await Until(() => HeadlessPlatform.Shown.Any(x => x.Contains("Vui lòng nhập tên kênh")));
            // "Cabin" already exists, so this save is refused as a duplicate and the form stays
            // open, as the next assertion checks.
            form.SelectedCameraChannelCategory.Name = "Cabin";
            form.SaveCameraChannelCategoryCommand.Execute();
            await Until(() => HeadlessPlatform.Shown.Any(x => x.Contains("Tên hoặc mã kênh này đã tồn tại trên hệ thống")));
            Assert.IsType<ModifyCameraChannelCategoryPage>(Shown(app));
            // Leaves the refused form through its own navigation service, so nothing is saved.
            await form.NavigationService.GoBackAsync();

            // Renamed: the form edits the name it was given.
            var front = names.ListCameraChannelCategory.Single(x => x.Name == "Trước xe");
            // The edit command passes the chosen entry, and IsUpdate marks the form as editing
            // rather than adding.
            form = await OpenFormAsync(app, () => names.EditCameraChannelCategoryCommand.Execute(front));
            Assert.True(form.IsUpdate);
            form.SelectedCameraChannelCategory.Name = "Đầu xe";
            form.SaveCameraChannelCategoryCommand.Execute();
            // Waits for both the return to the list and the renamed entry in it.
            await Until(() => Shown(app) is SelectCameraChannelCategoryPage && names.ListCameraChannelCategory.Any(x => x.Name == "Đầu xe"));

            // Cabin names channel 1 of KHACH-02: it stays; Đầu xe names none: it goes.
            HeadlessPlatform.Answers.Enqueue(true);
            // The true queued just above answers this delete's confirmation; the refusal message
            // follows it.
            names.DeleteCameraChannelCategoryCommand.Execute(names.ListCameraChannelCategory.Single(x => x.Name == "Cabin"));
            await Until(() => HeadlessPlatform.Shown.Any(x => x.Contains("Kênh đã gán phương tiện không thể xóa lúc này")));
            // Each delete asks again, so a second answer is queued.
            HeadlessPlatform.Answers.Enqueue(true);
            names.DeleteCameraChannelCategoryCommand.Execute(names.ListCameraChannelCategory.Single(x => x.Name == "Đầu xe"));
            // The count drops from three to two once the unused name is removed.
            await Until(() => names.ListCameraChannelCategory.Count == 2);
            Assert.Equal(new[] { "Cabin", "Thùng hàng" }, names.ListCameraChannelCategory.Select(x => x.Name));
        }

        [Fact]
        public async Task MoreImageChannelsThanThePackageAllowsAreNotSavedAndResetClearsTheSetup()
        {
            var (_, setup) = await OpenSetupAsync("TAI-01");
            foreach (var row in setup.ListVehicleCameraConfig.ListConfig.Take(3))
            {
                // Ticks image viewing on the first three rows, one more than the vehicle's package
                // allows.
                setup.CheckImageCommand.Execute(row);
            }
            setup.SaveVehicleCameraConfigCommand.Execute();
            await Until(() => HeadlessPlatform.Shown.Any(x => x.Contains("Số kênh xem ảnh tối đa")));
            // The refused save leaves no stored row with image on.
            Assert.DoesNotContain((await ConfigOfAsync(1001)).ListConfig, x => x.IsImage);

            // Running the command on the same row again unticks it, leaving two image rows, which
            // the save below accepts.
            setup.CheckImageCommand.Execute(setup.ListVehicleCameraConfig.ListConfig[2]);
            // Same message-count baseline as at 285, so an earlier message cannot satisfy the
            // wait.
            var shown = HeadlessPlatform.Shown.Count;
            setup.SaveVehicleCameraConfigCommand.Execute();
            await Until(() => HeadlessPlatform.Shown.Skip(shown).Any(x => x.Contains("Lưu cấu hình phương tiện thành công")));
            Assert.Equal(2, (await ConfigOfAsync(1001)).ListConfig.Count(x => x.IsImage));

            // Answers the reset confirmation before it is asked.
            HeadlessPlatform.Answers.Enqueue(true);
            setup.ResetVehicleCameraConfigCommand.Execute();
            // Reset clears the image ticks and hides the copy button; both are awaited since they
            // change after the confirmation.
            await Until(() => setup.ListVehicleCameraConfig.ListConfig.All(x => !x.IsImage) && !setup.IsShowCopyButton);
            // The reset reaches the stored setup, not only the rows on screen.
            Assert.DoesNotContain((await ConfigOfAsync(1001)).ListConfig, x => x.IsImage);
        }
    }
}
