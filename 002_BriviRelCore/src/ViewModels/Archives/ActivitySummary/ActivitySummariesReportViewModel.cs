/*
 * Configures the activity-summary report on top of ReportBase. It sets the title, lets the report
 * run without a chosen vehicle, and names the detail page and the key under which a row is passed
 * to it. It also lists the export columns as pairs of localized header and a function reading that
 * cell from a row.
 */
using System;
using System.Collections.Generic;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels.Archives.ActivitySummary
{
    /// <summary>
    /// The activity-summary report (menu key ActivitySummariesReportPage): each vehicle's days in
    /// figures (time moving and stopped, km, stops, air conditioner, speeds), for one vehicle or,
    /// with none chosen, all the company's; a row's times open its detail.
    /// </summary>
    public class ActivitySummariesReportViewModel : ReportBase<ReportRequestBase, IActivitySummariesService, ActivitySummariesModel>
    {
        public ActivitySummariesReportViewModel(INavigationService navigationService, IShowHideColumnService showHideColumnService)
            : base(navigationService, showHideColumnService)
        {
            Title = MobileResource.Get("ActivitySummariesReport_Label_TitlePage");
        }

        /// <summary>
        /// False lets the report run with no vehicle chosen, which gives rows for every vehicle of
        /// the company.
        /// </summary>
        protected override bool IsRequiredVehicle => false;

        protected override string DetailPageName => "ActivitySummariesDetailReportPage";

        /// <summary>
        /// Must equal the key ActivitySummariesDetailReportViewModel reads in OnNavigatedTo.
        /// </summary>
        protected override string DetailParameterKey => "ActivitySummariesItem";

        /// <summary>
        /// A new array is built on every read, so headers follow the current language. The Join…
        /// values are used as they come, and start and end are joined with " - " into one cell.
        /// </summary>
        protected override IEnumerable<(string Header, Func<ActivitySummariesModel, object> Value)> ExcelColumns => new (string, Func<ActivitySummariesModel, object>)[]
        {
            (MobileResource.Get("ActivitySummariesReport_Table_VehiclePlate"), x => x.PrivateCode),
            (MobileResource.Get("ActivitySummariesReport_Table_VehicleType"), x => x.NameType),
            (MobileResource.Get("ActivitySummariesReport_Table_CurrentTime"), x => x.JoinFK_Date),
            (MobileResource.Get("ActivitySummariesReport_Table_StartEndTime"), x => $"{x.JoinStartTimes} - {x.JoinEndTimes}"),
            (MobileResource.Get("ActivitySummariesReport_Table_ActiveTime"), x => x.JoinActivityTimes),
            (MobileResource.Get("ActivitySummariesReport_Table_StopParkingTime"), x => x.JoinTotalTimeStops),
            (MobileResource.Get("ActivitySummariesReport_Table_KmGPS"), x => x.TotalKmGps),
            (MobileResource.Get("ActivitySummariesReport_Table_KmCO"), x => x.KmOfMechanical),
            (MobileResource.Get("ActivitySummariesReport_Table_NumberOfStopParking"), x => x.StopCount),
            (MobileResource.Get("ActivitySummariesReport_Table_MinutesTurnOnAirConditioner"), x => x.MinutesOfAirConditioningOn),
            (MobileResource.Get("ActivitySummariesReport_Table_Vmax"), x => x.Vmax),
            (MobileResource.Get("ActivitySummariesReport_Table_Vmedium"), x => x.Varg)
        };
    }
}
