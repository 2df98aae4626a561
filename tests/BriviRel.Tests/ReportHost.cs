using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using BriviRel.Entities;
using ClosedXML.Excel;
using Prism;
using Prism.Ioc;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfCalendar.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;

namespace BriviRel.Tests
{
    /// <summary>
    /// A report as the user reaches it: signed in at the stand-in server, opened by its menu key
    /// from the main page; and what the user does on it: choose the vehicle, the period, export.
    /// </summary>
    public class ReportHost
    {
        public static readonly Vehicle Truck = new Vehicle { VehicleId = 1001, PrivateCode = "TAI-01", VehiclePlate = "29C-123.45" };

        public Application App { get; private set; }

        public IContainerProvider Container => PrismApplicationBase.Current.Container;

        /// <summary>Signs "demo" in on the sign-in page and opens the report from the home menu's item of its menu key.</summary>
        public static async Task<(ReportHost Host, TPage Page, TViewModel ViewModel)> OpenAsync<TPage, TViewModel>(string menuKey)
            where TPage : Page
        {
            var host = new ReportHost { App = (await VehicleOnlineTests.SignInAsync()).App };
            await AppHost.OpenMenuItemAsync(host.App, menuKey);
            await Until(() => host.Shown is TPage);
            var page = (TPage)host.Shown;
            return (host, page, Assert.IsType<TViewModel>(page.BindingContext));
        }

        /// <summary>The page shown: the top popup, else the top modal page.</summary>
        public Page Shown => HeadlessPlatform.Invoke(() => PopupNavigation.Instance.PopupStack.LastOrDefault() ?? AppHost.Shown(App));

        /// <summary>Runs the command, then taps the vehicle in the vehicle look-up it opens (the company's vehicles online, once loaded).</summary>
        public async Task PickVehicleAsync(System.Windows.Input.ICommand selectVehicle, Vehicle vehicle)
        {
            await Until(() => StaticSettings.ListVehicleOnline != null);
            selectVehicle.Execute(null);
            await Until(() => Shown is VehicleLookUp);
            var lookUp = (VehicleLookUpViewModel)Shown.BindingContext;
            lookUp.TapListVehicleCommand.Execute(new Syncfusion.ListView.XForms.ItemTappedEventArgs(lookUp.ListVehicle.Single(x => x.VehicleId == vehicle.VehicleId)));
            await Until(() => !(Shown is VehicleLookUp));
        }

        /// <summary>Runs the command, then picks the day and time in the date-time popup it opens.</summary>
        public async Task PickDateTimeAsync(System.Windows.Input.ICommand selectDate, DateTime value)
        {
            selectDate.Execute(null);
            await Until(() => Shown is SelectDateTimeCalendarPopup);
            var popup = (SelectDateTimeCalendarPopup)Shown;
            popup.FindByName<SfCalendar>("calendar").SelectedDate = value.Date;
            popup.Content.LogicalChildren().OfType<BriviRel.Controls.CustomTimePicker>().Single().SelectedItem = new System.Collections.ObjectModel.ObservableCollection<object> { value.Hour.ToString("00"), value.Minute.ToString("00") };
            ((BriviRel.Core.ViewModels.SelectDateTimeCalendarPopupViewModel)popup.BindingContext).AgreeCommand.Execute();
            await Until(() => !(Shown is SelectDateTimeCalendarPopup));
        }

        /// <summary>Runs the export and opens the .xlsx it wrote.</summary>
        public static async Task<IXLWorksheet> ExportAsync(System.Windows.Input.ICommand export)
        {
            var before = DateTime.Now.AddSeconds(-1);
            export.Execute(null);
            FileInfo file = null;
            await Until(() => (file = new DirectoryInfo(SaveAndViewService.ExportFolder).GetFiles("*.xlsx").Where(f => f.LastWriteTime >= before).OrderBy(f => f.LastWriteTime).LastOrDefault()) != null);
            return new XLWorkbook(file.FullName).Worksheet(1);
        }

        /// <summary>The tap commands of the grid's cells, as the page binds them, once the grid shows the rows.</summary>
        public static async Task<(System.Windows.Input.ICommand Command, object Parameter)[]> CellTapsAsync(Element grid, int count)
        {
            (System.Windows.Input.ICommand, object)[] taps = null;
            await Until(() => (taps = grid.LogicalChildren().OfType<View>().SelectMany(v => v.GestureRecognizers.OfType<TapGestureRecognizer>())
                .Where(t => t.Command != null && t.CommandParameter != null)
                .Select(t => (t.Command, t.CommandParameter)).ToArray()).Length == count);
            return taps;
        }

        public static Task Until(Func<bool> condition) => AppHost.Until(condition, 20000);
    }
}
