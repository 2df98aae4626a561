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
        private static async Task<SyviNex> SignInAsync()
        {
            Environment.SetEnvironmentVariable("BRIVIREL_API_URL", await ApiServerHost.StartAsync());
            AppHost.ClearSettings();
            var app = AppHost.Start();
            var container = PrismApplicationBase.Current.Container;
            StaticSettings.User = await container.Resolve<IAuthenticationService>().Login(new LoginRequest { UserName = "demo", Password = "Fleet@2024", AppID = (int)App.AppType });
            StaticSettings.ListVehicleOnline = new List<VehicleOnline>
            {
                new VehicleOnline { VehicleId = 1001, PrivateCode = "TAI-01", VehiclePlate = "29C-123.45", GroupIDs = "11" },
                new VehicleOnline { VehicleId = 1002, PrivateCode = "TAI-02", VehiclePlate = "29C-678.90", GroupIDs = "11,12" },
                new VehicleOnline { VehicleId = 1003, PrivateCode = "KHACH-01", VehiclePlate = "29B-111.22", GroupIDs = "12" },
                new VehicleOnline { VehicleId = 1008, PrivateCode = "AN-01", VehiclePlate = "30F-000.01", GroupIDs = "13", Flags = 2 }
            };
            return app;
        }

        /// <summary>Opens the page as the menu does, modally in a navigation page.</summary>
        private static async Task OpenAsync(string page)
        {
            var result = await PrismApplicationBase.Current.Container.Resolve<INavigationService>().NavigateAsync("NavigationPage/" + page, null, true);
            Assert.Null(result.Exception);
        }

        private static T Shown<T>(Application app) => Assert.IsType<T>(AppHost.Shown(app).BindingContext);

        [Fact]
        public async Task HidingAVehicleListsItWithItsHistoryAndUnhidingTakesItOff()
        {
            var app = await SignInAsync();
            await OpenAsync("VehicleHideListPage");
            var list = Shown<VehicleHideViewModel>(app);
            await Task.Delay(200);
            var hidden = Assert.Single(list.ListVehicleHide);
            Assert.Equal("AN-01", hidden.PrivateCode);
            Assert.False(hidden.IsBGTForward);

            list.AddVehicleHideCommand.Execute();
            await Task.Delay(200);
            var pick = Shown<VehiceHideAddVehicleViewModel>(app);
            pick.SelectVehicleRowCommand.Execute(new ItemTappedEventArgs(pick.ListVehicle.Single(x => x.PrivateCode == "TAI-01")));
            pick.GotoSelectReasonHideCommand.Execute(null);
            await Task.Delay(200);
            var add = Shown<VehicleHideAddViewModel>(app);
            Assert.Equal("TAI-01", add.ListVehicleNameSelected);
            add.SelectReasonCommand.Execute();
            await Task.Delay(200);
            var reasons = Shown<ComboboxSingleSelectViewModel>(app);
            reasons.SelectedValueCommand.Execute(new ItemTappedEventArgs(reasons.DataSearch.Single(x => x.Value == "Xe đang sửa chữa")));
            await Task.Delay(100);
            ((VehicleHideAddPage)AppHost.Shown(app)).FindByName<Syncfusion.XForms.Buttons.SfRadioButton>("enableTCDB").IsChecked = true;
            add.Description = "Thay lốp";
            add.SaveCommand.Execute();
            await Task.Delay(300);

            Assert.Same(list, AppHost.Shown(app).BindingContext);
            var row = list.ListVehicleHide.Single(x => x.PrivateCode == "TAI-01");
            Assert.Equal(Core.Resources.MobileResource.HideVehicle_Label_HideOnline, row.HiddenFlagsName);
            Assert.True(row.IsBGTForward);

            list.GotoHideHistoryCommand.Execute(row);
            await Task.Delay(300);
            var history = Assert.Single(Shown<VehicleHideHistoryViewModel>(app).ListVehicleHideHistory);
            Assert.Equal(("demo", "Xe đang sửa chữa", "Thay lốp"), (history.UserName, history.ErrorName, history.Note));
            await app.MainPage.Navigation.PopModalAsync(false);

            list.SendRemoveHideCommand.Execute(row);
            await Task.Delay(300);
            Assert.DoesNotContain(list.ListVehicleHide, x => x.PrivateCode == "TAI-01");
            Assert.Equal(0, StaticSettings.ListVehicleOnline.Single(x => x.VehicleId == 1001).Flags);
        }

        [Fact]
        public async Task TheHiddenListExportsToExcel()
        {
            var app = await SignInAsync();
            await OpenAsync("VehicleHideListPage");
            var list = Shown<VehicleHideViewModel>(app);
            await Task.Delay(200);

            var before = DateTime.Now.AddSeconds(-1);
            list.ExportToExcelCommand.Execute();
            var file = Directory.GetFiles(SaveAndViewService.ExportFolder, "Danh sách ẩn hiện xe_*.xlsx").Single(x => File.GetLastWriteTime(x) >= before);

            using var book = new XLWorkbook(file);
            var sheet = book.Worksheet(1);
            Assert.Equal("Danh sách ẩn hiện xe", sheet.Cell(1, 1).GetString());
            Assert.Equal(("1", "AN-01", Core.Resources.MobileResource.HideVehicle_Label_HideAllFeature, ""), (sheet.Cell(5, 1).GetString(), sheet.Cell(5, 2).GetString(), sheet.Cell(5, 3).GetString(), sheet.Cell(5, 4).GetString()));
        }
    
        [Fact]
        public async Task TheFilterKeepsTheHiddenVehiclesOfTheChosenHideMode()
        {
            var app = await SignInAsync();
            StaticSettings.ListVehicleOnline.Single(x => x.VehicleId == 1002).Flags = 1;
            await OpenAsync("VehicleHideListPage");
            var list = Shown<VehicleHideViewModel>(app);
            await Task.Delay(200);
            Assert.Equal(2, list.ListVehicleHide.Count);

            list.GotoFilterPageCommand.Execute();
            await Task.Delay(200);
            var filter = Shown<VehicleHideFilterViewModel>(app);
            filter.SelectHideStatusCommand.Execute();
            await Task.Delay(200);
            var modes = Shown<ComboboxSingleSelectViewModel>(app);
            modes.SelectedValueCommand.Execute(new ItemTappedEventArgs(modes.DataSearch.Single(x => x.Value == "Ẩn giám sát")));
            await Task.Delay(100);
            Assert.Equal("Ẩn giám sát", filter.SelectedFilterTypeName);
            filter.ConfirmFilterCommand.Execute();
            await Task.Delay(200);

            Assert.Equal("TAI-02", Assert.Single(list.ListVehicleHide).PrivateCode);
        }

        [Fact]
        public async Task ThePopupHidesTheVehicleFromMonitoring()
        {
            var app = await SignInAsync();
            var result = await PrismApplicationBase.Current.Container.Resolve<INavigationService>().NavigateAsync("HideVehiclePopup", new NavigationParameters { { "VehicleIDHide", 1003L } });
            Assert.Null(result.Exception);
            var popup = Assert.IsType<HideVehiclePopupViewModel>(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Single().BindingContext);

            popup.HideOnlineCommand.Execute(null);
            await Task.Delay(300);

            Assert.Empty(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack);
            Assert.Equal(1, StaticSettings.ListVehicleOnline.Single(x => x.VehicleId == 1003).Flags);
            var history = await PrismApplicationBase.Current.Container.Resolve<IVehicleHideService>().GetListVehicleHideHistory(new VehiceHideHistoryRequest { VehicleIDs = new List<int> { 1003 } });
            Assert.Equal(1, Assert.Single(history).Flag);
        }
    }
}
