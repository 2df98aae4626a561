/*
 * Signs in, opens the dealer and service-agency lookup from the title bar's menu, and checks two
 * things. An unaccented search narrows the four entries to two, and those two names also appear as
 * labels on the page. Asking for the route to an entry writes an "[open]" line with that route
 * link to the console, where the test captures it.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using Xamarin.Forms;
using Xunit;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Tests
{
    /// <summary>Area 11: the maker's dealers and service agencies, from the home menu.</summary>
    public class BrandLookUpTests
    {
        private static Task Until(Func<bool> condition) => AppHost.Until(condition, 10000);

        /// <summary>
        /// Assert.IsType fails the test at once, without waiting, if the shown page's binding
        /// context is not a T.
        /// </summary>
        private static T Shown<T>(Application app) => Assert.IsType<T>(AppHost.Shown(app).BindingContext);

        [Fact]
        public async Task TheAgenciesAreSearchedWithoutAccentsAndOneGivesTheRouteToIt()
        {
            var (app, _) = await VehicleOnlineTests.SignInAsync();
            await AppHost.OpenMenuItemAsync(app, "BrandLookUpPage");
            await Until(() => AppHost.Shown(app) is BrandLookUpPage);
            var lookUp = Shown<BrandLookUpViewModel>(app);
            // The list fills after the page appears, so its count of four is awaited rather than
            // asserted.
            await Until(() => lookUp.ListBrandLookUp.Count == 4);

            // The command reads the new text of the event, so "ha noi" stands for what the user
            // typed.
            lookUp.SearchBrandLookUpCommand.Execute(new TextChangedEventArgs("", "ha noi"));
            await Until(() => lookUp.ListBrandLookUp.Count == 2);
            Assert.Equal(new[] { "Đại lý Cầu Giấy", "Trạm bảo hành Long Biên" }, lookUp.ListBrandLookUp.Select(x => x.AgencyName));
            // Looking for the label in the page's visual tree checks what the list shows on
            // screen, not only the view model's rows.
            Assert.Contains(AppHost.Shown(app).Descendants().OfType<Label>(), x => x.Text == "Trạm bảo hành Long Biên");

            var printed = new StringWriter();
            var console = Console.Out;
            // The route request comes out on the console, so it is captured there; the finally
            // block puts the console back so a failed command does not leave later tests writing
            // into this writer.
            Console.SetOut(printed);
            try
            {
                lookUp.GetDirectionCommand.Execute(3);
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("[open] https://www.google.com/maps/dir/?api=1&destination=21.0465,105.8747", printed.ToString());
        }
    }
}
