/*
 * Configures the activity-details report on top of ReportBase. It sets the title, names the detail
 * page and the parameter key under which a trip is passed to that page, and lists the export
 * columns as pairs of header and cell reader. Whether a vehicle is required is left to ReportBase,
 * since IsRequiredVehicle is not overridden here.
 */
using System;
using System.Collections.Generic;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels.Archives.ActivityDetails
{
    /// <summary>
    /// The activity-details report (menu key ActivityDetailsReportPage): the trips of a vehicle in
    /// a period, each with its times, fuel, distances and addresses; a trip's time opens its detail.
    /// </summary>
    public class ActivityDetailsReportViewModel : ReportBase<ReportRequestBase, IActivityDetailsService, ActivityDetailsModel>
    {
        public ActivityDetailsReportViewModel(INavigationService navigationService, IShowHideColumnService showHideColumnService)
            : base(navigationService, showHideColumnService)
        {
            Title = MobileResource.Get("DetailsReport_Label_TitlePage");
        }

        protected override string DetailPageName => "ActivityDetailsDetailReportPage";

        /// <summary>
        /// Must equal the key ActivityDetailsDetailReportViewModel reads in OnNavigatedTo, or the
        /// detail page receives no trip.
        /// </summary>
        protected override string DetailParameterKey => "ActivityDetailsItem";

        /// <summary>
        /// Each entry pairs a localized header with a function that reads that cell from one row. A
        /// new array is built on every read, so headers follow the current language. Start and end
        /// share one cell, for example "07:05 - 09:30"; the colon is escaped so the format treats
        /// it as a literal.
        /// </summary>
        protected override IEnumerable<(string Header, Func<ActivityDetailsModel, object> Value)> ExcelColumns => new (string, Func<ActivityDetailsModel, object>)[]
        {
            (MobileResource.Get("DetailsReport_Table_VehiclePlate"), x => x.PrivateCode),
            (MobileResource.Get("DetailsReport_Table_CurrentTime"), x => x.Date.ToString("dd/MM/yyyy")),
            (MobileResource.Get("DetailsReport_Table_StartEndTime"), x => $"{x.StartTimes:hh\\:mm} - {x.EndTimes:hh\\:mm}"),
            (MobileResource.Get("DetailsReport_Table_StartFuel"), x => x.StartFuel),
            (MobileResource.Get("DetailsReport_Table_EndFuel"), x => x.EndFuel),
            (MobileResource.Get("DetailsReport_Label_Fuel_Consumed"), x => x.LittersOfGas),
            (MobileResource.Get("DetailsReport_Table_TimeActive"), x => x.TotalTimes),
            (MobileResource.Get("DetailsReport_Table_KmGPS"), x => x.TotalKm),
            (MobileResource.Get("DetailsReport_Table_KmCO"), x => x.KmOfMechanical),
            (MobileResource.Get("DetailsReport_Table_QuotaFuel"), x => x.ConstantNorms),
            (MobileResource.Get("DetailsReport_Table_QuotaFuelConsume"), x => x.Norms),
            (MobileResource.Get("DetailsReport_Table_StartAddress"), x => x.StartAddress),
            (MobileResource.Get("DetailsReport_Table_EndAddress"), x => x.EndAddress),
            (MobileResource.Get("DetailsReport_Table_TripCompensatory"), x => x.DataTypeStr)
        };
    }
}
