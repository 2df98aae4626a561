/*
 * Covers the hidden-vehicle screens: the list, hiding a vehicle with a reason, its history,
 * unhiding, filtering by hide mode, export to Excel, and the hide popup. Each test signs in and
 * mostly opens the list through AppHost.OpenMenuItemAsync. It moves between pages by running
 * commands and then waiting in ShownAsync for the next view model. Results are checked on the
 * lists, on the flags in StaticSettings.ListVehicleOnline, in the exported workbook read back with
 * ClosedXML, and through IVehicleHideService.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ApiServer;
using BriviRel.Core;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using BriviRel.Entities;
using BriviRel.Service;
using ClosedXML.Excel;
using Prism;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;
using Xunit;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Tests
{
    /// <summary>The hidden vehicles, opened from the menu: hide, list, history, unhide, export.</summary>
    public class VehicleHideTests
    {
        private static async Task<Application> SignInAsync()
        {
            var (app, _) = await VehicleOnlineTests.SignInAsync();
            return app;
        }

        private static Task Until(Func<bool> condition) => AppHost.Until(condition, 10000);

        /// <summary>Waits for the page shown to have a T as its view model and gives it.</summary>
        private static async Task<T> ShownAsync<T>(Application app) where T : class
        {
            // Waits until the shown page's binding context is a T, then casts it.
            await Until(() => AppHost.Shown(app).BindingContext is T);
            return (T)AppHost.Shown(app).BindingContext;
        }

        [Fact]
        public async Task HidingAVehicleListsItWithItsHistoryAndUnhidingTakesItOff()
        {
            var app = await SignInAsync();
            await AppHost.OpenMenuItemAsync(app, "VehicleHideListPage");
            var list = await ShownAsync<VehicleHideViewModel>(app);
            await Until(() => list.ListVehicleHide?.Count > 0);
            // At the start, AN-01 is the only hidden vehicle in the test data.
            var hidden = Assert.Single(list.ListVehicleHide);
            Assert.Equal("AN-01", hidden.PrivateCode);
            Assert.False(hidden.IsBGTForward);

            list.AddVehicleHideCommand.Execute();
            var pick = await ShownAsync<VehiceHideAddVehicleViewModel>(app);
            await Until(() => pick.ListVehicle?.Any(x => x.PrivateCode == "TAI-01") == true);
            pick.SelectVehicleRowCommand.Execute(new ItemTappedEventArgs(pick.ListVehicle.Single(x => x.PrivateCode == "TAI-01")));
            pick.GotoSelectReasonHideCommand.Execute(null);
            var add = await ShownAsync<VehicleHideAddViewModel>(app);
            // The selected vehicles show as one text; with one vehicle picked, it is just its
            // code.
            Assert.Equal("TAI-01", add.ListVehicleNameSelected);
            // The reasons come from the server once the page opens; until then a tap opens nothing, and the user taps again.
            for (var i = 0; i < 50 && !(AppHost.Shown(app).BindingContext is ComboboxSingleSelectViewModel); i++)
            {
                add.SelectReasonCommand.Execute();
                // Fifty tries 200 ms apart give up after about ten seconds, after which ShownAsync
                // fails if the picker never opened.
                await Task.Delay(200);
            }
            var reasons = await ShownAsync<ComboboxSingleSelectViewModel>(app);
            reasons.SelectedValueCommand.Execute(new ItemTappedEventArgs(reasons.DataSearch.First(x => x.Value == "Xe đang sửa chữa")));
            // Back from the picker, the radio button named enableTCDB is ticked on the page
            // itself, and the saved row is then expected to have IsBGTForward set.
            await Until(() => AppHost.Shown(app) is VehicleHideAddPage);
            ((VehicleHideAddPage)AppHost.Shown(app)).FindByName<Syncfusion.XForms.Buttons.SfRadioButton>("enableTCDB").IsChecked = true;
            add.Description = "Thay lốp";
            add.SaveCommand.Execute();
            // The save returns to the same list view model, which reloads with TAI-01 in it.
            await Until(() => AppHost.Shown(app).BindingContext == list && list.ListVehicleHide.Any(x => x.PrivateCode == "TAI-01"));

            var row = list.ListVehicleHide.Single(x => x.PrivateCode == "TAI-01");
            Assert.Equal(Core.Resources.MobileResource.HideVehicle_Label_HideOnline, row.HiddenFlagsName);
            Assert.True(row.IsBGTForward);

            list.GotoHideHistoryCommand.Execute(row);
            var histories = await ShownAsync<VehicleHideHistoryViewModel>(app);
            await Until(() => histories.ListVehicleHideHistory?.Count > 0);
            var history = Assert.Single(histories.ListVehicleHideHistory);
            Assert.Equal(("demo", "Xe đang sửa chữa", "Thay lốp"), (history.UserName, history.ErrorName, history.Note));
            // The history was opened modally, so it is popped before the list is used again.
            await app.MainPage.Navigation.PopModalAsync(false);

            list.SendRemoveHideCommand.Execute(row);
            await Until(() => !list.ListVehicleHide.Any(x => x.PrivateCode == "TAI-01"));
            // Unhiding clears the vehicle's flags in the app's online list back to 0.
            Assert.Equal(0, StaticSettings.ListVehicleOnline.Single(x => x.VehicleId == 1001).Flags);
        }

        [Fact]
        public async Task TheHiddenListExportsToExcel()
        {
            var app = await SignInAsync();
            await AppHost.OpenMenuItemAsync(app, "VehicleHideListPage");
            var list = await ShownAsync<VehicleHideViewModel>(app);
            await Until(() => list.ListVehicleHide?.Count > 0);

            // One second back allows for file-time resolution, so the new export can be told apart
            // by write time from older ones in the folder; Single fails if two match.
            var before = DateTime.Now.AddSeconds(-1);
            list.ExportToExcelCommand.Execute();
            var file = Directory.GetFiles(SaveAndViewService.ExportFolder, "Danh sách ẩn hiện xe_*.xlsx").Single(x => File.GetLastWriteTime(x) >= before);

            using var book = new XLWorkbook(file);
            var sheet = book.Worksheet(1);
            Assert.Equal("Danh sách ẩn hiện xe", sheet.Cell(1, 1).GetString());
            // Row 5 is the first data row: the number 1, the code AN-01, its hide-mode text and an
            // empty fourth cell.
            Assert.Equal(("1", "AN-01", Core.Resources.MobileResource.HideVehicle_Label_HideAllFeature, ""), (sheet.Cell(5, 1).GetString(), sheet.Cell(5, 2).GetString(), sheet.Cell(5, 3).GetString(), sheet.Cell(5, 4).GetString()));
        }
    
        [Fact]
        public async Task TheFilterKeepsTheHiddenVehiclesOfTheChosenHideMode()
        {
            var app = await SignInAsync();
            // Flags of 1 on vehicle 1002 hides TAI-02 before the list opens, so two rows are
            // listed; the popup test shows 1 is what hiding from monitoring sets.
            StaticSettings.ListVehicleOnline.Single(x => x.VehicleId == 1002).Flags = 1;
            await AppHost.OpenMenuItemAsync(app, "VehicleHideListPage");
            var list = await ShownAsync<VehicleHideViewModel>(app);
            await Until(() => list.ListVehicleHide?.Count == 2);

            list.GotoFilterPageCommand.Execute();
            var filter = await ShownAsync<VehicleHideFilterViewModel>(app);
            filter.SelectHideStatusCommand.Execute();
            var modes = await ShownAsync<ComboboxSingleSelectViewModel>(app);
            Assert.Equal("Chọn trạng thái ẩn", AppHost.Shown(app).Title);
            // The picker's search ignores the accents.
            modes.SearchValueCommmand.Execute(new TextChangedEventArgs("", "an giam sat"));
            // Single proves the unaccented text matched exactly one mode.
            modes.SelectedValueCommand.Execute(new ItemTappedEventArgs(Assert.Single(modes.DataSearch)));
            await Until(() => filter.SelectedFilterTypeName == "Ẩn giám sát");
            filter.ConfirmFilterCommand.Execute();

            // Only TAI-02, hidden from monitoring, remains; AN-01 is hidden in another mode.
            await Until(() => list.ListVehicleHide.Count == 1 && list.ListVehicleHide[0].PrivateCode == "TAI-02");
        }

        [Fact]
        public async Task ThePopupHidesTheVehicleFromMonitoring()
        {
            var app = await SignInAsync();
            // Navigating by name with the id as a long opens the popup on the Rg popup stack
            // rather than on the page stack.
            var result = await PrismApplicationBase.Current.Container.Resolve<INavigationService>().NavigateAsync("HideVehiclePopup", new NavigationParameters { { "VehicleIDHide", 1003L } });
            Assert.Null(result.Exception);
            var popup = Assert.IsType<HideVehiclePopupViewModel>(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Single().BindingContext);

            popup.HideOnlineCommand.Execute(null);

            // The popup closing marks the end of the hide.
            await Until(() => !Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Any());
            Assert.Equal(1, StaticSettings.ListVehicleOnline.Single(x => x.VehicleId == 1003).Flags);
            var history = await PrismApplicationBase.Current.Container.Resolve<IVehicleHideService>().GetListVehicleHideHistory(new VehiceHideHistoryRequest { VehicleIDs = new List<int> { 1003 } });
            // The server's history for 1003 holds one entry, whose flag, 1, matches the flag set
            // in the app's online list.
            Assert.Equal(1, Assert.Single(history).Flag);
        }
    }
}
