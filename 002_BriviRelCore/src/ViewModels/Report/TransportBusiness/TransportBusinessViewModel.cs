/*
 * Lists trips between stations and lets the user narrow them with a detailed filter kept in
 * Filter. OpenFilter sends the current Filter to DetailedFilterPage. When that page goes back with
 * "DetailedFilter", OnNavigatedTo replaces Filter and runs SearchDataCommand. SetDataInput then
 * copies Filter's fields onto every request the base builds. Row links find their row by RowNumber
 * to open the route or, for camera vehicles, the images; ExcelColumns feeds the base's export.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels.Report.TransportBusiness
{
    /// <summary>
    /// The transport-business report (menu key TransportBusinessPage): the trips of the vehicles
    /// between the company's stations in a period, with their times, distances and fuel against
    /// the norm, narrowed by the detailed filter (DetailedFilterPage, which gives back
    /// "DetailedFilter"); a row's link opens the vehicle's route; the rows export to Excel.
    /// </summary>
    public class TransportBusinessViewModel : ReportBase<TransportBusinessRequest, ITransportBusinessService, TransportBusinessModel>
    {
        public TransportBusinessViewModel(INavigationService navigationService, IShowHideColumnService showHideColumnService)
            : base(navigationService, showHideColumnService)
        {
            Title = MobileResource.Get("ReportBusiness_Label_TitlePage");
            // These commands take the row's RowNumber, not the OrderNumber the base's
            // DetailVehicleCommand uses.
            PushToViewRouteCommand = new DelegateCommand<object>(rowNumber => SafeExecute(() => ViewRoute(rowNumber)));
            PushToViewPicturnCommand = new DelegateCommand<object>(rowNumber => SafeExecute(() => ViewPictures(rowNumber)));
            PushDetailedFilterCommand = new DelegateCommand(() => SafeExecute(OpenFilter));
        }

        public DelegateCommand<object> PushToViewRouteCommand { get; }

        /// <summary>Opens the images of the row's vehicle, if it has a camera.</summary>
        public DelegateCommand<object> PushToViewPicturnCommand { get; }

        public DelegateCommand PushDetailedFilterCommand { get; }

        private bool showLoadingIndicator;
        public bool ShowLoadingIndicator
        {
            get => showLoadingIndicator;
            set => SetProperty(ref showLoadingIndicator, value);
        }

        /// <summary>The detailed filter's choices, sent with each search.</summary>
        public TransportBusinessRequest Filter { get; private set; } = new TransportBusinessRequest();

        /// <summary>
        /// A search may run with no vehicle chosen; SetDataInput then adds no vehicle id.
        /// </summary>
        protected override bool IsRequiredVehicle => false;

        /// <summary>
        /// Twelve columns in this order. The base adds a serial column in front, so the sheet is 13
        /// columns wide. Times, durations and numbers are formatted by the base's FormatExcelValue.
        /// </summary>
        protected override IEnumerable<(string Header, Func<TransportBusinessModel, object> Value)> ExcelColumns => new (string, Func<TransportBusinessModel, object>)[]
        {
            (MobileResource.Get("DetailsReport_Table_VehiclePlate"), x => x.PrivateCode),
            (MobileResource.Get("ReportBusiness_Header_Router"), x => x.Router),
            (MobileResource.Get("ReportBusiness_Header_TitleStartTime"), x => x.StartTime),
            (MobileResource.Get("ReportBusiness_Header_TitleEndTime"), x => x.EndTime),
            (MobileResource.Get("ReportBusiness_Header_TitleTotalMinutes"), x => x.TotalTime),
            (MobileResource.Get("ReportBusiness_Header_TotalKmGps"), x => x.TotalKmGps),
            (MobileResource.Get("ReportBusiness_Header_KmCO"), x => x.KmOfPulseMechanical),
            (MobileResource.Get("ReportBusiness_Header_FuelConsume"), x => x.UseFuel),
            (MobileResource.Get("ReportBusiness_Header_QuotaFuel"), x => x.ConstantNorms),
            (MobileResource.Get("ReportBusiness_Header_QuotaFuelConsume"), x => x.Norms),
            (MobileResource.Get("ReportBusiness_Header_TitleStartAddress"), x => x.StartAddress),
            (MobileResource.Get("ReportBusiness_Header_TitleEndAddress"), x => x.EndAddress)
        };

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Only a non-null filter returned from DetailedFilterPage triggers a search. The
            // search still goes through ValidateInput, so a bad period shows its message instead
            // of running.
            if (parameters.TryGetValue("DetailedFilter", out TransportBusinessRequest filter) && filter != null)
            {
                Filter = filter;
                SearchDataCommand.Execute();
            }
        }

        protected override TransportBusinessRequest SetDataInput()
        {
            // The base supplies the company, the period and the vehicle; the filter fields are
            // added on top. The filter therefore persists across later searches until the filter
            // page replaces it.
            var request = base.SetDataInput();
            request.StartLandmarkID = Filter.StartLandmarkID;
            request.EndLandmarkID = Filter.EndLandmarkID;
            request.MinKm = Filter.MinKm;
            request.MaxKm = Filter.MaxKm;
            request.IsCompleteTrip = Filter.IsCompleteTrip;
            return request;
        }

        /// <summary>
        /// Uses object.Equals, so the command parameter must have RowNumber's own type: a boxed 3
        /// matches, the string "3" does not. With no match, the command does nothing.
        /// </summary>
        private TransportBusinessModel Row(object rowNumber) => ListDataSearch.FirstOrDefault(x => Equals(x.RowNumber, rowNumber));

        private async Task ViewRoute(object rowNumber)
        {
            if (Row(rowNumber) is TransportBusinessModel row)
            {
                await NavigationService.NavigateAsync("RoutePage", new NavigationParameters
                {
                    { "VehicleOnline", new VehicleOnline { VehicleId = row.VehicleId, PrivateCode = row.PrivateCode, VehiclePlate = row.VehiclePlate } }
                });
            }
        }

        private async Task ViewPictures(object rowNumber)
        {
            // A vehicle without a camera, or a row that is not found, opens nothing and shows no
            // message.
            if (Row(rowNumber) is TransportBusinessModel row && row.IsVideoCam)
            {
                await NavigationService.NavigateAsync("NavigationPage/ImageManagingPage", new NavigationParameters
                {
                    { "Vehicle", new CameraLookUpVehicleModel { VehicleId = row.VehicleId, PrivateCode = row.PrivateCode, VehiclePlate = row.VehiclePlate } }
                }, true);
            }
        }

        private async Task OpenFilter()
        {
            // Passing the current Filter lets the filter page prefill its km bounds and
            // complete-trip flag.
            await NavigationService.NavigateAsync("DetailedFilterPage", new NavigationParameters { { "DetailedFilter", Filter } });
        }
    }
}
