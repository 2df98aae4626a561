/*
 * Collects the transport-business report's filter and hands it back to the report page. Initialize
 * fills the km bounds and the complete-trip flag from the filter the report passes in, and
 * subscribes to SelectComboboxEvent. PickLandmark loads the company's stations and opens the
 * combobox page; OnLandmarkSelected stores the station that comes back, using the combobox type to
 * tell departure from arrival. Apply builds a TransportBusinessRequest from the current choices
 * and goes back with it. OnDestroy must release the event subscription.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels.Report.TransportBusiness
{
    /// <summary>
    /// The detailed filter of the transport-business report: the departure and arrival stations
    /// (picked in the combobox page from the company's stations), the least and most km, and
    /// whether only trips that end at a station count; applying it goes back with "DetailedFilter".
    /// </summary>
    public class DetailedFilterViewModel : ViewModelBase
    {
        /// <summary>The combobox types of the two station pickers.</summary>
        private const short StartLandmark = 1, EndLandmark = 2;

        private readonly ITransportBusinessService transportBusinessService;

        public DetailedFilterViewModel(INavigationService navigationService, ITransportBusinessService transportBusinessService) : base(navigationService)
        {
            this.transportBusinessService = transportBusinessService;
            // Both pickers share PickLandmark and differ only by the type constant, which the
            // combobox page carries through to OnLandmarkSelected.
            PushLandmarkCommandStart = new DelegateCommand(() => SafeExecute(() => PickLandmark(StartLandmark)));
            PushLandmarkCommandEnd = new DelegateCommand(() => SafeExecute(() => PickLandmark(EndLandmark)));
            // The same command instance as the arrival picker, so both bindings open the arrival
            // station list.
            PushEndAddressCommand = PushLandmarkCommandEnd;
            ExcuteFilterCommand = new DelegateCommand(() => SafeExecute(Apply));
        }

        public DelegateCommand PushLandmarkCommandStart { get; }

        public DelegateCommand PushLandmarkCommandEnd { get; }

        public DelegateCommand PushEndAddressCommand { get; }

        public DelegateCommand ExcuteFilterCommand { get; }

        private ComboboxResponse selectedLocationStart;
        public ComboboxResponse SelectedLocationStart
        {
            get => selectedLocationStart;
            set => SetProperty(ref selectedLocationStart, value);
        }

        private ComboboxResponse selectedLocationEnd;
        public ComboboxResponse SelectedLocationEnd
        {
            get => selectedLocationEnd;
            set => SetProperty(ref selectedLocationEnd, value);
        }

        private string minKm;
        public string MinKm
        {
            get => minKm;
            set => SetProperty(ref minKm, value);
        }

        private string maxKm;
        public string MaxKm
        {
            get => maxKm;
            set => SetProperty(ref maxKm, value);
        }

        private bool isCheckAddress;
        /// <summary>Only the trips that end at a station.</summary>
        public bool ISCheckAddress
        {
            get => isCheckAddress;
            set => SetProperty(ref isCheckAddress, value);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Subscribed for the page's whole life and released in OnDestroy, so a stale page does
            // not keep catching picks.
            EventAggregator.GetEvent<SelectComboboxEvent>().Subscribe(OnLandmarkSelected);
            if (parameters.TryGetValue("DetailedFilter", out TransportBusinessRequest filter) && filter != null)
            {
                // Only the km bounds and the flag are restored; the stations stay null until
                // picked again, so Apply sends 0 for a station not picked on this visit. Invariant
                // formatting matches ParseKm: 12.5 becomes "12.5".
                MinKm = filter.MinKm?.ToString(CultureInfo.InvariantCulture);
                MaxKm = filter.MaxKm?.ToString(CultureInfo.InvariantCulture);
                ISCheckAddress = filter.IsCompleteTrip;
            }
        }

        public override void OnDestroy()
        {
            EventAggregator.GetEvent<SelectComboboxEvent>().Unsubscribe(OnLandmarkSelected);
            base.OnDestroy();
        }

        private async Task PickLandmark(short type)
        {
            // The station list is fetched each time a picker opens. A null result shows an error
            // and opens nothing.
            var landmarks = await transportBusinessService.GetLandmarks(CurrentComanyID);
            if (landmarks == null)
            {
                DisplayMessage.ShowMessageError(MobileResource.Common_Message_ErrorTryLater);
                return;
            }
            await NavigationService.NavigateAsync("BaseNavigationPage/ComboboxPage", new NavigationParameters
            {
                { "dataCombobox", landmarks },
                { "ComboboxType", type },
                { "Title", type == StartLandmark ? MobileResource.Get("ReportDetailedFilter_Combobox_ChoosingDeparture") : MobileResource.Get("ReportDetailedFilter_Combobox_ChoosingArrival") }
            }, true);
        }

        private void OnLandmarkSelected(ComboboxResponse response)
        {
            // SelectComboboxEvent is shared by every combobox user, so a response of any other
            // type is ignored and leaves both stations unchanged.
            if (response.ComboboxType == StartLandmark)
            {
                SelectedLocationStart = response;
            }
            else if (response.ComboboxType == EndLandmark)
            {
                SelectedLocationEnd = response;
            }
        }

        private async Task Apply()
        {
            // An unpicked station becomes id 0. A km text that does not parse becomes null.
            var filter = new TransportBusinessRequest
            {
                StartLandmarkID = SelectedLocationStart == null ? 0 : Convert.ToInt32(SelectedLocationStart.Key, CultureInfo.InvariantCulture),
                EndLandmarkID = SelectedLocationEnd == null ? 0 : Convert.ToInt32(SelectedLocationEnd.Key, CultureInfo.InvariantCulture),
                MinKm = ParseKm(MinKm),
                MaxKm = ParseKm(MaxKm),
                IsCompleteTrip = ISCheckAddress
            };
            // TransportBusinessViewModel reads "DetailedFilter" in its OnNavigatedTo and searches
            // again at once.
            await NavigationService.GoBackAsync(new NavigationParameters { { "DetailedFilter", filter } });
        }

        private static double? ParseKm(string text)
        {
            // Uses the invariant culture with NumberStyles.Float. For example, "12.5" gives 12.5,
            // "1e3" gives 1000, and "12,5", empty text and null all give null.
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var km) ? km : null;
        }
    }
}
