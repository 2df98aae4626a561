/*
 * Drives the paper-history screen through its view models. It signs in, opens the home menu from
 * the current tab and taps the entry keyed "PaperHistoriesPage". It then checks the records
 * listed, narrows them by a paper type picked on its own page, and narrows them again by plate
 * text. Each step waits with Until for the shown page or a list count to change, because the
 * commands start work that finishes later. The history view model read once stays the one checked
 * after the type picker returns.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using Xamarin.Forms;
using Xunit;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Tests
{
    /// <summary>Area 11: the history of the vehicles' papers, from the home menu.</summary>
    public class PaperHistoryTests
    {
        /// <summary>
        /// Gives every wait in this class the same limit, 10000, passed on to AppHost.Until.
        /// </summary>
        private static Task Until(Func<bool> condition) => AppHost.Until(condition, 10000);

        /// <summary>
        /// Reads the binding context of the page on screen and fails at once unless it is exactly
        /// of type T, since Assert.IsType rejects derived types. The cast result is what the later
        /// steps drive.
        /// </summary>
        private static T Shown<T>(Application app) => Assert.IsType<T>(AppHost.Shown(app).BindingContext);

        [Fact]
        public async Task TheLastMonthsRecordsAreListedAndNarrowedByPaperTypeAndPlate()
        {
            var (app, _) = await VehicleOnlineTests.SignInAsync();
            // The home menu is reached from the tab currently selected in MainPage. Its view model
            // is cast only to the base class because only the base class's menu command is used.
            var tab = (ViewModelBase)((MainPage)app.MainPage).CurrentPage.BindingContext;
            tab.PushMenuItemLookUpPageCommand.Execute(null);
            await Until(() => AppHost.Shown(app) is MenuItemLookUpPage);
            var menu = Shown<MenuItemLookUpViewModel>(app);
            await Until(() => menu.ListMenuItems.Any());
            // The entry is found by its MenuKey, and Single fails the test if that key is missing
            // or appears twice.
            menu.SelectMenuItemCommand.Execute(new ItemTappedEventArgs(menu.ListMenuItems.Single(x => x.MenuKey == "PaperHistoriesPage")));
            await Until(() => AppHost.Shown(app) is PaperHistoriesPage);
            var history = Shown<PaperHistoriesViewModel>(app);

            // Changed in the last 30 days, newest first; the insurance made 100 days ago and the other company's paper are not.
            await Until(() => history.ListPaperDisplay.Count == 3);
            // The (plate, category) pairs are compared in order, so this checks both the 30-day
            // filter and the newest-first ordering.
            Assert.Equal(new[] { ("29C-123.45", "Registration"), ("29B-111.22", "Cab sign"), ("29C-678.90", "Registration") }, history.ListPaperDisplay.Select(x => (x.VehiclePlate, x.PaperCategoryName)));
            // The rendered page is searched as well as the view model, so "Cab sign" must also
            // appear as the text of a Label.
            Assert.Contains(AppHost.Shown(app).Descendants().OfType<Label>(), x => x.Text == "Cab sign");

            history.SelectPaperTypeCommand.Execute(null);
            await Until(() => AppHost.Shown(app) is SelectPaperTypePage);
            var types = Shown<SelectPaperTypeViewModel>(app);
            await Until(() => types.ListPapersDisplay.Count == 3);
            types.SearchedText = "regis";
            // SearchedText is set and the command gets matching event args, so either source gives
            // "regis". Assert.Single then requires the filter to leave exactly one type before it
            // is tapped.
            types.SearchPapersTypeCommand.Execute(new TextChangedEventArgs("", "regis"));
            types.SelectPaperCommand.Execute(new ItemTappedEventArgs(Assert.Single(types.ListPapersDisplay)));
            // Picking the type returns to the history page and reloads it. Two of the three
            // records are Registration, so the count drops from 3 to 2.
            await Until(() => AppHost.Shown(app) is PaperHistoriesPage && history.PaperTypeName == "Registration" && history.ListPaperDisplay.Count == 2);

            history.SearchedText = "678";
            // The plate search works within the chosen type: of the two Registration records, only
            // 29C-678.90 contains "678".
            history.SearchVehicleCommand.Execute(new TextChangedEventArgs("", "678"));
            await Until(() => history.ListPaperDisplay.Count == 1);
            Assert.Equal("29C-678.90", history.ListPaperDisplay.Single().VehiclePlate);
        }
    }
}
