/*
 * Lists the company's vehicles with their transport settings and narrows them by forwarding status
 * and by code or plate. Initialize subscribes to company changes, fetches the province and
 * transport-type choices, and loads the vehicles into listBGTForwardOrigin. Filter derives
 * ListBGTForward from that list whenever the data, the status choice or the search changes.
 * Tapping a row passes the row, the full list and both choice lists to AddBGTForwardPage, and a
 * "ReloadBGTForward" parameter on return fetches the vehicles again.
 */
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Entities.ResponeEntity;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The company's vehicles with their transport type, managing province and seats/payload, and
    /// whether their data is forwarded to the transport ministry; searched by code or plate and
    /// narrowed by the forwarding status. A tapped vehicle opens its editor (AddBGTForwardPage),
    /// which may copy the values to other vehicles; a save there reloads the list.
    /// </summary>
    public class BGTForwardViewModel : ViewModelBase
    {
        private readonly IVehicleTransportTypeService _vehicleTransportTypeService;

        /// <summary>The status choices' keys: all, forwarded, not forwarded.</summary>
        private const int All = 0, Forwarded = 1, NotForwarded = 2;

        /// <summary>
        /// Holds the unfiltered result of the last load; it is also handed whole to the editor.
        /// </summary>
        private List<VehicleTransportTypeRespone> listBGTForwardOrigin = new List<VehicleTransportTypeRespone>();
        /// <summary>
        /// Replaced when GetLists' requests finish. The editor receives whichever lists have
        /// arrived by the time a row is tapped, which may still be empty.
        /// </summary>
        private List<ComboboxResponse> listProvinces = new List<ComboboxResponse>();
        private List<ComboboxResponse> listTransportTypes = new List<ComboboxResponse>();

        public ICommand CloseFormCommand { get; }
        public ICommand SearchVehicleCommand { get; }
        public ICommand SelectItemCommand { get; }

        public BGTForwardViewModel(INavigationService navigationService, IVehicleTransportTypeService vehicleTransportTypeService) : base(navigationService)
        {
            _vehicleTransportTypeService = vehicleTransportTypeService;
            Title = Resource.BGTForward_Title_Main;
            CloseFormCommand = ClosePageCommand;
            // The event's text is ignored; Filter reads SearchedText instead.
            SearchVehicleCommand = new DelegateCommand<TextChangedEventArgs>(args => Filter());
            SelectItemCommand = new DelegateCommand<ItemTappedEventArgs>(SelectItem);
            ListBGTForwardType = new List<ComboboxResponse>
            {
                new ComboboxResponse { Key = All, Value = MobileResource.Common_Label_All },
                new ComboboxResponse { Key = Forwarded, Value = MobileResource.BGTForward_Label_Forwarded },
                new ComboboxResponse { Key = NotForwarded, Value = MobileResource.BGTForward_Label_Not_Forwarded }
            };
            // Sets the field, not the property, so the property's Filter callback does not run
            // while the list is still empty.
            selectedBGTForwardType = ListBGTForwardType[0];
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Switching company reloads the list for the new CurrentComanyID.
            EventAggregator.GetEvent<SelectedCompanyEvent>().Subscribe(OnCompanyChanged);
            GetLists();
            GetListBGTForward();
        }

        public override void OnDestroy()
        {
            // Pairs with the Subscribe in Initialize, so the destroyed view model no longer reacts
            // to company changes.
            EventAggregator.GetEvent<SelectedCompanyEvent>().Unsubscribe(OnCompanyChanged);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Only the key's presence matters; its value is not read.
            if (parameters.ContainsKey("ReloadBGTForward"))
            {
                GetListBGTForward();
            }
        }

        private List<VehicleTransportTypeRespone> listBGTForward = new List<VehicleTransportTypeRespone>();
        public List<VehicleTransportTypeRespone> ListBGTForward
        {
            get => listBGTForward;
            set => SetProperty(ref listBGTForward, value);
        }

        public List<ComboboxResponse> ListBGTForwardType { get; }

        private ComboboxResponse selectedBGTForwardType;
        public ComboboxResponse SelectedBGTForwardType
        {
            get => selectedBGTForwardType;
            // Prism calls Filter only when the new choice differs from the current one.
            set => SetProperty(ref selectedBGTForwardType, value, Filter);
        }

        private string searchedText;
        public string SearchedText
        {
            get => searchedText;
            set => SetProperty(ref searchedText, value);
        }

        /// <summary>Whether the notice to turn forwarding on is shown; the page's check box keeps it in Settings.</summary>
        public bool IsShowPageBGTForward
        {
            // Reads and writes the stored setting directly, with no change notification raised.
            get => Settings.IsShowPageBGTForward;
            set => Settings.IsShowPageBGTForward = value;
        }

        private void OnCompanyChanged(int companyId) => GetListBGTForward();

        /// <summary>The provinces and transport types the editor offers, with their keys as ints.</summary>
        private void GetLists()
        {
            // The two requests run independently and may finish in either order; each fills only
            // its own list.
            RunOnBackground(async () => await _vehicleTransportTypeService.GetListProvinces(), result => listProvinces = ToIntKeys(result));
            RunOnBackground(async () => await _vehicleTransportTypeService.GetListTransportTypes(), result => listTransportTypes = ToIntKeys(result));
        }

        private static List<ComboboxResponse> ToIntKeys(List<ComboboxResponse> list)
        {
            // A null list gives an empty one. Each key goes through Convert.ToInt32, so a key "12"
            // becomes the int 12.
            return (list ?? new List<ComboboxResponse>()).Select(x => new ComboboxResponse { Key = Convert.ToInt32(x.Key), Value = x.Value }).ToList();
        }

        private void GetListBGTForward()
        {
            RunOnBackground(async () => await _vehicleTransportTypeService.GetListVehicleTransportType(CurrentComanyID), result =>
            {
                // A null result empties the list rather than keeping the vehicles from the
                // previous load.
                listBGTForwardOrigin = result ?? new List<VehicleTransportTypeRespone>();
                Filter();
            }, showLoading: true);
        }

        /// <summary>The vehicles whose code or plate holds the search and whose forwarding matches the status chosen.</summary>
        private void Filter()
        {
            // A missing choice counts as All.
            var status = SelectedBGTForwardType == null ? All : Convert.ToInt32(SelectedBGTForwardType.Key);
            // With Forwarded (1), a row passes when IsBGTForward is true. With NotForwarded (2),
            // the comparison becomes IsBGTForward == false. All passes every row before the text
            // condition.
            ListBGTForward = listBGTForwardOrigin
                .Where(x => status == All || x.IsBGTForward == (status == Forwarded))
                .Where(x => string.IsNullOrWhiteSpace(SearchedText) || x.PrivateCode.UnSignContains(SearchedText) || x.VehiclePlate.UnSignContains(SearchedText))
                .ToList();
        }

        private void SelectItem(ItemTappedEventArgs args)
        {
            if (args?.ItemData is VehicleTransportTypeRespone item)
            {
                SafeExecute(async () => await NavigationService.NavigateAsync("AddBGTForwardPage", new NavigationParameters
                {
                    { "BGTForwardDetail", item },
                    { "ListBGTForwardPage", listBGTForwardOrigin },
                    { "ListProvinces", listProvinces },
                    { "ListTransportTypes", listTransportTypes }
                }));
            }
        }
    }
}
