/*
 * Configures the shared report base for fuel summaries: the title, the detail page and its
 * parameter key, and the Excel column list. It adds a chart command that opens a row's fuel chart.
 * The constructor listens to its own PropertyChanged. Each time ListDataSearch is raised, it hands
 * a fresh list of the rows to OnRefreshView for the page's grid. PushToChart turns the row's
 * 1-based OrderNumber into an index into ListDataSearch.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The fuel-summary report (menu key FuelsSummariesReportPage): each vehicle's day in litres
    /// (at the start, poured, drained, burnt, at the end) against its norm; a row's times open its
    /// detail, its chart icon the vehicle's fuel chart of that day.
    /// </summary>
    public class FuelsSummariesReportPageViewModel : ReportBase<FuelsSummariesRequest, FuelsSummariesService, FuelsSummariesModel>
    {
        public FuelsSummariesReportPageViewModel(INavigationService navigationService, IShowHideColumnService showHideColumnService)
            : base(navigationService, showHideColumnService)
        {
            Title = MobileResource.Get("FuelsSummaries");
            // The parameter is typed object because the row's OrderNumber comes from the view as
            // it is bound; the work runs inside SafeExecute.
            PushToChartCommand = new DelegateCommand<object>(orderNumber => SafeExecute(() => PushToChart(orderNumber)));
            PropertyChanged += (sender, e) =>
            {
                // Only a notification named ListDataSearch triggers the refresh; notifications for
                // other properties are ignored.
                if (e.PropertyName == nameof(ListDataSearch))
                {
                    // ToList builds a new List, so the page gets its own list rather than the view
                    // model's collection.
                    OnRefreshView?.Invoke(ListDataSearch.ToList());
                }
            };
        }

        /// <summary>Raised with the rows of each search: the page hands them to its grid.</summary>
        public event Action<List<FuelsSummariesModel>> OnRefreshView;

        /// <summary>Opens the fuel chart of the row with the OrderNumber given.</summary>
        public DelegateCommand<object> PushToChartCommand { get; }

        protected override string DetailPageName => "FuelsSummariesDetailReportPage";

        protected override string DetailParameterKey => "ReportFuelsSummariesSelected";

        /// <summary>
        /// Expression-bodied, so a new array is built and every header resource is looked up again
        /// on each read. Each entry pairs a localized header with a selector of the row's value.
        /// The time column joins both ends, each formatted HH:mm dd/MM/yyyy, with " - ".
        /// </summary>
        protected override IEnumerable<(string Header, Func<FuelsSummariesModel, object> Value)> ExcelColumns => new (string, Func<FuelsSummariesModel, object>)[]
        {
            (MobileResource.Get("DetailsReport_Table_VehiclePlate"), x => x.PrivateCode),
            (MobileResource.Get("DetailsReport_Table_StartEndTime"), x => $"{x.StartTime:HH:mm dd/MM/yyyy} - {x.EndTime:HH:mm dd/MM/yyyy}"),
            (MobileResource.Get("DetailsReport_Table_StartFuel"), x => x.FirstLits),
            (MobileResource.Get("FuelsSummariesReport_Table_PourTotal"), x => x.PourTotal),
            (MobileResource.Get("FuelsSummariesReport_Table_SuckTotal"), x => x.SuckTotal),
            (MobileResource.Get("DetailsReport_Table_EndFuel"), x => x.LastLits),
            (MobileResource.Get("FuelsSummariesReport_Table_LitsConsumable"), x => x.LiterConsumable),
            (MobileResource.Get("FuelsSummariesReport_Table_TotalKmGps"), x => x.TotalKmGps),
            (MobileResource.Get("FuelsSummariesReport_Table_MinutesOfManchineOn"), x => x.MinuteOfMachineOn),
            (MobileResource.Get("FuelsSummariesReport_Table_QuotaRegulations"), x => x.NormsOfGasonline),
            (MobileResource.Get("FuelsSummariesReport_Table_QuotaReality"), x => x.RealNormsOfGasonline)
        };

        private async Task PushToChart(object orderNumber)
        {
            // OrderNumber counts from 1, so OrderNumber 3 picks index 2. The invariant culture
            // makes a string such as "3" parse the same under any phone language.
            var index = Convert.ToInt32(orderNumber, CultureInfo.InvariantCulture) - 1;
            // Rejects 0, negatives and numbers past the last row, so a stale order number opens
            // nothing.
            if (index < 0 || index >= ListDataSearch.Count)
            {
                return;
            }
            var row = ListDataSearch[index];
            // The chart gets a Vehicle with only id, private code and plate filled in, and that
            // row's own start and end times.
            await NavigationService.NavigateAsync("ChartFuelReportPage", new NavigationParameters
            {
                { "Vehicle", new Vehicle { VehicleId = row.VehicleId, PrivateCode = row.PrivateCode, VehiclePlate = row.VehiclePlate } },
                { "StartDate", row.StartTime },
                { "EndDate", row.EndTime }
            });
        }
    }
}
