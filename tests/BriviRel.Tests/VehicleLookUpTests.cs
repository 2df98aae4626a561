/*
 * Exercises three vehicle pickers as the screens open them. Each test signs in, runs the opening
 * screen's commands to push a picker, gets the picker's view model through ShownAsync, then checks
 * what it lists and what it hands back to the opener. ShownAsync polls the top page's binding
 * context until it has the wanted type, so it both waits for the navigation and returns the view
 * model.
 */
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core;
using BriviRel.Core.Resources;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using Xamarin.Forms;
using Xunit;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Tests
{
    /// <summary>The vehicle pickers, as the screens open them: what they offer and what they hand back.</summary>
    public class VehicleLookUpTests
    {
        private static async Task<T> ShownAsync<T>(Application app) where T : class
        {
            T viewModel = null;
            // Assigning inside the condition keeps the cast that succeeded, so no second lookup is
            // needed after the wait.
            await AppHost.Until(() => (viewModel = AppHost.Shown(app).BindingContext as T) != null, 10000);
            return viewModel;
        }

        [Fact]
        public async Task TheMapsLookUpOffersTheChosenGroupsVehiclesAndHandsBackTheSearchedOne()
        {
            var (app, _) = await VehicleOnlineTests.SignInAsync();
            var main = (MainPage)app.MainPage;
            main.CurrentPage = main.Children.OfType<OnlinePageNoCluster>().Single();
            var map = (OnlinePageViewModel)main.CurrentPage.BindingContext;
            map.SelectVehicleGroupCommand.Execute(null);
            var groups = await ShownAsync<VehicleGroupLookUpViewModel>(app);
            await AppHost.Until(() => groups.ListVehicleGroup.Count > 0, 10000);
            // Group 11 is picked by its row and confirmed; the map's VehicleGroups becoming a
            // one-element array shows the choice came back.
            groups.SelectedTapGroupCommand.Execute(new ItemTappedEventArgs(groups.ListVehicleGroup.Single(x => x.Group.PK_VehicleGroupID == 11)));
            groups.ConfirmCommand.Execute(null);
            await AppHost.Until(() => map.VehicleGroups?.Length == 1, 10000);

            map.SelectVehicleCommand.Execute(null);
            var picker = await ShownAsync<VehicleLookUpViewModel>(app);
            // The picker offers only group 11's two vehicles, in code order.
            Assert.Equal(new[] { "TAI-01", "TAI-02" }, picker.ListVehicle.Select(x => x.PrivateCode));
            // "678" narrows the list to the one vehicle tapped next; the map then names TAI-02.
            picker.SearchVehicleCommand.Execute(new TextChangedEventArgs("", "678"));
            picker.TapListVehicleCommand.Execute(new ItemTappedEventArgs(Assert.Single(picker.ListVehicle)));

            await AppHost.Until(() => map.CarSearch == "TAI-02", 10000);
        }

        [Fact]
        public async Task TheHiddenListsLookUpOffersHiddenVehiclesAndAllComesBackAsEveryVehicle()
        {
            var (app, _) = await VehicleOnlineTests.SignInAsync();
            await AppHost.OpenMenuItemAsync(app, "VehicleHideListPage");
            var hidden = await ShownAsync<VehicleHideViewModel>(app);
            hidden.SelectVehicleNoHideCommand.Execute();
            var picker = await ShownAsync<VehicleLookUpViewModel>(app);

            // AN-01 is not among the five vehicles of the list tab, yet the hidden list's picker
            // offers it.
            Assert.Contains(picker.ListVehicle, x => x.PrivateCode == "AN-01");
            ((VehicleLookUp)AppHost.Shown(app)).FindByName<Label>("selectedAll").GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(null);

            // Tapping the selectedAll label hands back the All label, and the hidden list then
            // includes AN-01 again.
            await AppHost.Until(() => hidden.SelectedVehicle == MobileResource.Common_Label_All && hidden.ListVehicleHide?.Any(x => x.PrivateCode == "AN-01") == true, 10000);
        }

        [Fact]
        public async Task SelectVehiclePageOffersTheVisibleVehiclesAndHandsBackTheSearchedOne()
        {
            var (app, _) = await VehicleOnlineTests.SignInAsync();
            var account = (ViewModelBase)((MainPage)app.MainPage).Children.OfType<AccountPage>().Single().BindingContext;
            account.PushSupportPageCommand.Execute(null);
            (await ShownAsync<SupportIssueViewModel>(app)).PushChangeCameraChannelPageCommand.Execute();
            var setup = await ShownAsync<ChangeCameraChannelViewModel>(app);
            setup.SelectSupportVehicleCommand.Execute();
            var picker = await ShownAsync<SelectVehicleViewModel>(app);
            await AppHost.Until(() => picker.ListVehicle.Count > 0, 10000);

            // This picker offers the five vehicles visible in the list tab, in code order.
            Assert.Equal(new[] { "CON-01", "KHACH-01", "KHACH-02", "TAI-01", "TAI-02" }, picker.ListVehicle.Select(x => x.PrivateCode));
            // The lower-case search text still matches KHACH-02.
            picker.SearchCommand.Execute(new TextChangedEventArgs("", "khach-02"));
            await AppHost.Until(() => picker.ListVehicle.Count == 1, 10000);
            picker.SelectVehicleCommand.Execute(new ItemTappedEventArgs(picker.ListVehicle.Single()));

            // The picker closes back to the setup page, which now holds vehicle 1004.
            await AppHost.Until(() => AppHost.Shown(app).BindingContext == setup && setup.SelectedVehicle?.VehicleId == 1004, 10000);
        }
    }
}
