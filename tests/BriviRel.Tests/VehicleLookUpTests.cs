using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using BriviRel.Entities;
using Prism;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;
using Xunit;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Tests
{
    /// <summary>The vehicle pickers: what they offer and what they hand back to the asking page.</summary>
    public class VehicleLookUpTests
    {
        /// <summary>Receives what a picker hands back, as the asking page does in OnNavigatedTo.</summary>
        private class AskingPage : ContentPage, INavigationAware
        {
            public INavigationParameters Answer { get; private set; }

            public void OnNavigatedFrom(INavigationParameters parameters) { }

            public void OnNavigatedTo(INavigationParameters parameters) => Answer = parameters;
        }

        private class Asking : IPlatformInitializer
        {
            public void RegisterTypes(IContainerRegistry containerRegistry) => containerRegistry.RegisterForNavigation<AskingPage>();
        }

        private static List<VehicleOnline> Fleet() => new List<VehicleOnline>
        {
            new VehicleOnline { VehicleId = 1, PrivateCode = "TAI-02", VehiclePlate = "29C-678.90", GroupIDs = "11,12" },
            new VehicleOnline { VehicleId = 2, PrivateCode = "TAI-01", VehiclePlate = "29C-123.45", GroupIDs = "11" },
            new VehicleOnline { VehicleId = 3, PrivateCode = "KHACH-01", VehiclePlate = "30E-111.22", GroupIDs = "12" },
            new VehicleOnline { VehicleId = 4, PrivateCode = "AN-01", VehiclePlate = "30E-999.99", GroupIDs = "11", Flags = 2 }
        };

        private static async Task<(Application App, AskingPage Asking, T Picker)> OpenAsync<T>(string page, NavigationParameters parameters)
        {
            AppHost.ClearSettings();
            var app = new SyviNex(new Asking());
            StaticSettings.ListVehicleOnline = Fleet();
            var navigation = PrismApplicationBase.Current.Container.Resolve<INavigationService>();
            await navigation.NavigateAsync("/NavigationPage/AskingPage");
            var asking = (AskingPage)AppHost.Shown(app);
            await navigation.NavigateAsync("BaseNavigationPage/" + page, parameters, true, true);
            return (app, asking, Assert.IsType<T>(AppHost.Shown(app).BindingContext));
        }

        [Fact]
        public async Task VehicleLookUpOffersTheGroupsVehiclesAndHandsBackTheTappedOne()
        {
            var (app, asking, picker) = await OpenAsync<VehicleLookUpViewModel>("VehicleLookUp", new NavigationParameters
            {
                { "VehicleLookUpType", VehicleLookUpType.SearchSingle }, { "VehicleGroupsSelected", new[] { 11 } }, { "IsShowSelectedAll", true }
            });

            Assert.Equal(new[] { "TAI-01", "TAI-02" }, picker.ListVehicle.Select(x => x.PrivateCode));
            picker.SearchVehicleCommand.Execute(new TextChangedEventArgs("", "678"));
            picker.TapListVehicleCommand.Execute(new ItemTappedEventArgs(Assert.Single(picker.ListVehicle)));

            await AppHost.Until(() => AppHost.Shown(app) == asking && asking.Answer?.GetValue<Vehicle>("Vehicle")?.VehicleId == 1, 10000);
        }

        [Fact]
        public async Task VehicleLookUpForHidingOffersHiddenVehiclesAndAllComesBackAsVehicleZero()
        {
            var (app, asking, picker) = await OpenAsync<VehicleLookUpViewModel>("VehicleLookUp", new NavigationParameters
            {
                { "VehicleLookUpType", VehicleLookUpType.NonHidden }, { "IsShowAllVehicle", true }
            });

            Assert.Contains(picker.ListVehicle, x => x.PrivateCode == "AN-01");
            ((VehicleLookUp)AppHost.Shown(app)).FindByName<Label>("selectedAll").GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(null);

            await AppHost.Until(() => asking.Answer?.GetValue<Vehicle>("Vehicle")?.VehicleId == 0, 10000);
        }
    
        [Fact]
        public async Task SelectVehiclePageOffersTheVisibleVehiclesAndHandsBackTheTappedOne()
        {
            AppHost.ClearSettings();
            var app = new SyviNex(new Asking());
            StaticSettings.ListVehicleOnline = Fleet();
            var navigation = PrismApplicationBase.Current.Container.Resolve<INavigationService>();
            await navigation.NavigateAsync("/NavigationPage/AskingPage");
            var asking = (AskingPage)AppHost.Shown(app);
            await navigation.NavigateAsync("NavigationPage/SelectVehiclePage");
            var picker = Assert.IsType<SelectVehicleViewModel>(AppHost.Shown(app).BindingContext);

            Assert.Equal(new[] { "KHACH-01", "TAI-01", "TAI-02" }, picker.ListVehicle.Select(x => x.PrivateCode));
            picker.SearchCommand.Execute(new TextChangedEventArgs("", "khach"));
            await AppHost.Until(() => picker.ListVehicle.Count == 1, 10000);
            picker.SelectVehicleCommand.Execute(new ItemTappedEventArgs(Assert.Single(picker.ListVehicle)));

            await AppHost.Until(() => asking.Answer?.GetValue<VehicleOnline>("Vehicle")?.VehicleId == 3, 10000);
        }
    }
}
