/*
 * Configures the shared report base for per-vehicle fuel totals over the period: the title, the
 * detail page and its parameter key, and the Excel columns. Unlike the daily summary report, it
 * overrides IsRequiredVehicle to return false for the base to read. It has no chart command and no
 * refresh event.
 */
using System;
using System.Collections.Generic;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The fuel-total report (menu key FuelsSummariesTotalReportPage): each vehicle of the company
    /// (or the one chosen) over the period: litres burnt, km, engine minutes, against its norm; a
    /// row's times open its detail.
    /// </summary>
    public class FuelsSummariesTotalReportViewModel : ReportBase<FuelsSummariesTotalRequest, FuelsSummariesTotalService, FuelsSummariesTotalResponse>
    {
        public FuelsSummariesTotalReportViewModel(INavigationService navigationService, IShowHideColumnService showHideColumnService)
            : base(navigationService, showHideColumnService)
        {
            Title = MobileResource.Get("FuelsSummariesReportTotal_Label_TitlePage");
        }

        /// <summary>
        /// Returns false here, while the daily summary report keeps the base's value.
        /// </summary>
        protected override bool IsRequiredVehicle => false;

        protected override string DetailPageName => "FuelsSummariesTotalDetailReportPage";

        protected override string DetailParameterKey => "ReportFuelsSummariesTotalSelected";

        /// <summary>
        /// Rebuilt on each read. The columns are sums (litres, GPS km, engine minutes, engine-on
        /// stopped minutes, norms). The time column formats both ends as HH:mm dd/MM/yyyy joined by
        /// " - ".
        /// </summary>
        protected override IEnumerable<(string Header, Func<FuelsSummariesTotalResponse, object> Value)> ExcelColumns => new (string, Func<FuelsSummariesTotalResponse, object>)[]
        {
            (MobileResource.Get("DetailsReport_Table_VehiclePlate"), x => x.PrivateCode),
            (MobileResource.Get("DetailsReport_Table_StartEndTime"), x => $"{x.StartTime:HH:mm dd/MM/yyyy} - {x.EndTime:HH:mm dd/MM/yyyy}"),
            (MobileResource.Get("FuelsSummariesReport_Table_LitsConsumable"), x => x.SumLiterConsumable),
            (MobileResource.Get("FuelsSummariesReport_Table_TotalKmGps"), x => x.SumTotalKmGps),
            (MobileResource.Get("FuelsSummariesReport_Table_MinutesOfManchineOn"), x => x.SumMinuteOfMachineOn),
            (MobileResource.Get("FuelsSummariesReport_Table_MinuteOfMachineOnStop"), x => x.SumMinuteOfMachineOnStop),
            (MobileResource.Get("FuelsSummariesReport_Table_QuotaRegulations"), x => x.SumNormsOfGasonline),
            (MobileResource.Get("FuelsSummariesReport_Table_QuotaReality"), x => x.SumRealNormsOfGasonline)
        };
    }
}
