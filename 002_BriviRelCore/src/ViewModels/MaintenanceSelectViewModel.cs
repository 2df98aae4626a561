/*
 * Lets the user pick which maintenance service types to apply to one vehicle, then opens
 * MaintenanceCreatePage with their IDs. Service types for the selected vehicle are fetched in the
 * background into an unchecked list, and an untouched copy is kept as the source for text search.
 * The check and uncheck commands move items by ServiceID between the unchecked and checked
 * collections, then re-sort both. A vehicle arrives as the "Vehicle" navigation parameter, either
 * on first navigation or back from the modal VehicleLookUp picker, and SearchData reloads the list
 * for it. Typing in the search box is debounced by 500 ms, and each keystroke cancels the search
 * still waiting.
 */
using BriviRel.Core.Helpers;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using BriviRel.Utilities;
using BriviRel.Core.Resources;
using System.Collections.ObjectModel;

namespace BriviRel.Core.ViewModels
{
    public class MaintenanceSelectViewModel : ViewModelBase
    {
        private readonly IMaintenanceService _maintenanceService;

        /// <summary>
        /// True only when the page was opened without a vehicle but with an "IsFromMaintenanceList"
        /// key; it gates the company select button and is passed on to MaintenanceCreatePage.
        /// </summary>
        private bool IsFromMaintenanceList;

        public MaintenanceSelectViewModel(
            INavigationService navigationService,
            IMaintenanceService maintenanceService) : base(navigationService)
        {
            _maintenanceService = maintenanceService;
            // Check and uncheck receive the tapped item as an object, and ignore anything that is
            // not a MaintenanceServiceTypeResponse.
            CheckedMaintenanceServiceTypeCommand = new DelegateCommand<object>(CheckedMaintenanceServiceType);
            UnCheckedMaintenanceServiceTypeCommand = new DelegateCommand<object>(UnCheckedMaintenanceServiceType);
            SearchMaintenanceServiceTypeCommand = new DelegateCommand<TextChangedEventArgs>(SearchMaintenanceServiceType);
            SelectMaintenanceVehicleServiceTypeCommand = new DelegateCommand(SelectMaintenanceVehicleServiceType);
            SearchDataCommand = new DelegateCommand(SearchData);
            SelectVehicleCommand = new DelegateCommand(SelectVehicle);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            Vehicle vehicle;
            // When a vehicle is supplied, the info area is shown and its service types load at
            // once; in the else branch the list stays empty until a vehicle is picked and
            // searched.
            if (parameters.TryGetValue("Vehicle", out vehicle))
            {
                IsVisibleVehicleInfoArea = true;
                SelectedVehicle = vehicle;
                GetListMaintenanceServiceType();
            }
            else
            {
                if (parameters.ContainsKey("IsFromMaintenanceList"))
                {
                    IsVisibleVehicleInfoArea = false;
                    IsFromMaintenanceList = true;
                }
            }
            
            // The button needs both one of these user kinds and the maintenance-list origin, so a
            // page opened with a vehicle never shows it.
            if (UserHelper.isCompanyPartner(UserInfo.CompanyType) || UserHelper.isCompanyAdmin(UserInfo.CompanyType) || UserHelper.isCompanyEndUserWithPermisstion(UserInfo.CompanyType) || UserHelper.isSpecialUser(UserInfo))
            {
                if (IsFromMaintenanceList)
                {
                    IsVisibleCompanySelectButton = true;
                }
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            Vehicle vehicle;
            // Receives the vehicle chosen in VehicleLookUp; only the property changes here, and
            // the service list is not fetched again until SearchData runs.
            if (parameters.TryGetValue("Vehicle", out vehicle))
            {
                SelectedVehicle = vehicle;
            }
        }

        #region Properties
        public DelegateCommand<object> CheckedMaintenanceServiceTypeCommand { get; set; }

        public DelegateCommand<object> UnCheckedMaintenanceServiceTypeCommand { get; set; }

        public DelegateCommand SelectMaintenanceVehicleServiceTypeCommand { get; set; }

        public DelegateCommand SearchDataCommand { get; set; }

        public DelegateCommand SelectVehicleCommand { get; set; }

        public DelegateCommand<TextChangedEventArgs> SearchMaintenanceServiceTypeCommand { get; set; }


        Vehicle selectedVehicle = new Vehicle();
        public Vehicle SelectedVehicle
        {
            get { return selectedVehicle; }
            set { SetProperty(ref selectedVehicle, value); }
        }

        bool isVisibleVehicleInfoArea;
        public bool IsVisibleVehicleInfoArea
        {
            get { return isVisibleVehicleInfoArea; }
            set { SetProperty(ref isVisibleVehicleInfoArea, value); }
        }

        /// <summary>
        /// Items the user has ticked; ReSort swaps in a new collection instance after every move.
        /// </summary>
        ObservableCollection<MaintenanceServiceTypeResponse> listMaintenanceServiceTypeChecked = new ObservableCollection<MaintenanceServiceTypeResponse>();
        public ObservableCollection<MaintenanceServiceTypeResponse> ListMaintenanceServiceTypeChecked
        {
            get { return listMaintenanceServiceTypeChecked; }
            set
            {
                SetProperty(ref listMaintenanceServiceTypeChecked, value);
            }
        }

        /// <summary>
        /// The full, unfiltered result of the last fetch, still holding items that were later
        /// checked; search filters this list rather than the visible one, so a narrowed filter can
        /// widen again.
        /// </summary>
        List<MaintenanceServiceTypeResponse> ListMaintenanceServiceTypeUnCheckedOrigin = new List<MaintenanceServiceTypeResponse>();
        ObservableCollection<MaintenanceServiceTypeResponse> listMaintenanceServiceTypeUnChecked = new ObservableCollection<MaintenanceServiceTypeResponse>();
        public ObservableCollection<MaintenanceServiceTypeResponse> ListMaintenanceServiceTypeUnChecked
        {
            get { return listMaintenanceServiceTypeUnChecked; }
            set
            {
                SetProperty(ref listMaintenanceServiceTypeUnChecked, value);
            }
        }

        MaintenanceServiceTypeResponse selectedMaintenanceServiceType = new MaintenanceServiceTypeResponse();
        public MaintenanceServiceTypeResponse SelectedMaintenanceServiceType
        {
            get { return selectedMaintenanceServiceType; }
            set
            {
                SetProperty(ref selectedMaintenanceServiceType, value);
            }
        }

        bool isVisibleCompanySelectButton;
        public bool IsVisibleCompanySelectButton
        {
            get { return isVisibleCompanySelectButton; }
            set { SetProperty(ref isVisibleCompanySelectButton, value); }
        }

        //search
        CancellationTokenSource cts;
        #endregion

        #region Methods
        void GetListMaintenanceServiceType()
        {
            // The language argument is Vietnamese when the app language is Vietnamese and English
            // for any other language. On success the checked list is emptied too, so a reload
            // drops earlier selections, and the origin list holds the very list instance the
            // service returned.
            RunOnBackground(async () => await _maintenanceService.GetListMaintenanceServiceType(CurrentComanyID, (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English), SelectedVehicle.VehicleId), response =>
            {
                ListMaintenanceServiceTypeUnChecked.Clear();
                ListMaintenanceServiceTypeUnCheckedOrigin.Clear();
                ListMaintenanceServiceTypeChecked.Clear();

                ListMaintenanceServiceTypeUnChecked = response.ToObservableCollection();
                ListMaintenanceServiceTypeUnCheckedOrigin = response;
            });
        }

        void CheckedMaintenanceServiceType(object obj)
        {
            SafeExecute(() =>
            {
                var check = obj as MaintenanceServiceTypeResponse;
                if (check != null)
                {
                    // Walks a snapshot because removing from the collection being enumerated would
                    // throw; every item with a matching ServiceID moves, not just the first.
                    foreach (var item in ListMaintenanceServiceTypeUnChecked.ToList()) 
                    {
                        if (item.ServiceID == check.ServiceID)
                        {
                            ListMaintenanceServiceTypeUnChecked.Remove(item);
                            ListMaintenanceServiceTypeChecked.Add(item);
                        }
                    }
                    ReSort();
                }
            });
        }

        void UnCheckedMaintenanceServiceType(object obj)
        {
            SafeExecute(() =>
            {
                var unCheck = obj as MaintenanceServiceTypeResponse;
                if (unCheck != null)
                {
                    // Mirror of the check step: matching items move from the checked list back to
                    // the unchecked one, and both are re-sorted.
                    foreach (var item in ListMaintenanceServiceTypeChecked.ToList())
                    {
                        if (item.ServiceID == unCheck.ServiceID)
                        {
                            ListMaintenanceServiceTypeChecked.Remove(item);
                            ListMaintenanceServiceTypeUnChecked.Add(item);
                        }
                    }
                    ReSort();
                }
            });
        }

        void SelectMaintenanceVehicleServiceType()
        {
            SafeExecute(async () =>
            {
                // A VehicleId of 0 counts as no vehicle chosen, so an error is shown and nothing
                // is sent.
                if (SelectedVehicle.VehicleId == 0) 
                {
                    DisplayMessage.ShowMessageError("Bạn cần chọn phương tiện trước", 5000);
                    return;
                }
                if (ListMaintenanceServiceTypeChecked.Count > 0)
                {
                    // Only the IDs are sent, in the checked list's current sorted order, together
                    // with the vehicle and the origin flag, as a regular non-modal push.
                    List<Guid> MaintenanceServiceID = new List<Guid>();

                    foreach (var item in ListMaintenanceServiceTypeChecked)
                    {
                        MaintenanceServiceID.Add(item.ServiceID);
                    }

                    var parameters = new NavigationParameters
                    {
                        { "MaintenanceServiceID",MaintenanceServiceID},
                        { "Vehicle",SelectedVehicle },
                        {"IsFromMaintenanceList",IsFromMaintenanceList }
                    };
                    await NavigationService.NavigateAsync("MaintenanceCreatePage", parameters,useModalNavigation: false);
                }
                else
                {
                    DisplayMessage.ShowMessageError("Bạn cần chọn ít nhất 1 hạng mục bảo dưỡng", 5000);
                }
            });
        }

        /// <summary>Picks the vehicle, as the overview's picker does: VehicleLookUp goes back with it as "Vehicle".</summary>
        void SelectVehicle()
        {
            SafeExecute(async () =>
            {
                await NavigationService.NavigateAsync("BaseNavigationPage/VehicleLookUp", new NavigationParameters
                {
                    { "VehicleLookUpType", VehicleLookUpType.SearchSingle }
                }, useModalNavigation: true, animated: true);
            });
        }

        void SearchData()
        {
            SafeExecute(() =>
            {
                // Same guard as when selecting, so no fetch is made for VehicleId 0.
                if (SelectedVehicle.VehicleId == 0)
                {
                    DisplayMessage.ShowMessageError("Bạn cần chọn phương tiện trước", 5000);
                    return;
                }
                GetListMaintenanceServiceType();
            });
        }

        void ReSort()
        {
            // Sorts by MaintenanceStatus, highest first, then by ServiceName; items with status 1
            // "B", 2 "C" and 1 "A" come out as C, A, B. Each list is replaced by a new collection,
            // so the setter raises a change notification for the bound view.
            ListMaintenanceServiceTypeChecked = ListMaintenanceServiceTypeChecked.OrderByDescending(x => x.MaintenanceStatus).ThenBy(x => x.ServiceName).ToObservableCollection();
            ListMaintenanceServiceTypeUnChecked = ListMaintenanceServiceTypeUnChecked.OrderByDescending(x => x.MaintenanceStatus).ThenBy(x => x.ServiceName).ToObservableCollection();
        }

        void SearchMaintenanceServiceType(TextChangedEventArgs args)
        {
            // Cancelling the previous token makes its pending delay throw, so only the last
            // keystroke within 500 ms reaches the filter; typing "a" and then "ab" 200 ms apart
            // filters only for "ab".
            if (cts != null)
                cts.Cancel(true);

            cts = new CancellationTokenSource();

            Task.Run(async () =>
            {
                await Task.Delay(500, cts.Token);

                // Blank text restores a copy of the full list; otherwise items with a null
                // ServiceName are skipped before matching with UnSignContains.
                if (string.IsNullOrWhiteSpace(args.NewTextValue))
                    return ListMaintenanceServiceTypeUnCheckedOrigin.ToList();

                return ListMaintenanceServiceTypeUnCheckedOrigin.FindAll(x => x.ServiceName != null  && x.ServiceName.UnSignContains(args.NewTextValue));
            }, cts.Token)
                .ContinueWith(task =>
                {
                    // The continuation also runs for cancelled and faulted tasks, so the status
                    // check is what discards them; the result is applied on the main thread
                    // because the collection is bound to the UI.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (task.Status == TaskStatus.RanToCompletion)
                        {
                            List<MaintenanceServiceTypeResponse> listMaintenance = task.Result.ToList().OrderByDescending(x => x.MaintenanceStatus).ThenBy(x => x.ServiceName).ToList();
                            // Filtering starts from the origin list, which still holds checked
                            // items; removing the checked items keeps a service from showing in
                            // both lists.
                            foreach (var item in ListMaintenanceServiceTypeChecked)
                            {
                                listMaintenance.Remove(item);
                            }
                            ListMaintenanceServiceTypeUnChecked = listMaintenance.ToObservableCollection();
                        }
                    });
                });
        }

        #endregion
    }
}
