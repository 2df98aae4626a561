using System;
using System.Collections.Generic;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The pour-fuel report (menu key PourFuelReportPage): the litres poured into or drained from
    /// the vehicle's tank in the period; a row's time opens its detail.
    /// </summary>
    public class PourFuelReportPageViewModel : ReportBase<ReportRequestBase, PourFuelService, PourFuelModel>
    {
        public PourFuelReportPageViewModel(INavigationService navigationService, IShowHideColumnService showHideColumnService)
            : base(navigationService, showHideColumnService)
        {
            Title = MobileResource.Get("PourFuelReport_Label_TitlePage");
        }

        /// <summary>The page's name for the detail of a row (by its OrderNumber).</summary>
        public DelegateCommand<object> DetailPourFuelCommand => DetailVehicleCommand;

        protected override string DetailPageName => "PourFuelDetailReportPage";

        protected override string DetailParameterKey => "SelectedPourFuel";

        protected override IEnumerable<(string Header, Func<PourFuelModel, object> Value)> ExcelColumns => new (string, Func<PourFuelModel, object>)[]
        {
            (MobileResource.Get("DetailsReport_Table_VehiclePlate"), x => x.PrivateCode),
            (MobileResource.Get("PourFuelReport_CheckBox_Date"), x => x.StartTime),
            (MobileResource.Get("PourFuelReport_Detail_Label_Liters"), x => x.ChangingFuel),
            (MobileResource.Get("PourFuelReport_Table_Status"), x => x.FuelStatus),
            (MobileResource.Get("PourFuelReport_Table_Address"), x => x.CurrentAddress)
        };
    }
}
