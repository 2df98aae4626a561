/*
 * Shows the online vehicles as a list labelled by vehicle group, filtered by status and by search
 * text, sorted by a saved sort setting, kept current by live updates, and given street addresses
 * by a timer. Data moves through one chain. The shared StaticSettings.ListVehicleOnline is mapped,
 * stripped of hidden vehicles, marked with favorites and sorted by ListVehicleOrigin.
 * ListVehicleByGroup then narrows it to the selected groups, a status filter stores its result in
 * ListVehicleByStatus, and text search narrows that further. GroupVehicle labels each item and
 * publishes ListVehicle. InitDicAddress snapshots ListVehicle positions, live updates flag moved
 * vehicles, and the timer geocodes the flagged ones.
 */
#region using

using BriviRel.Core.Extensions;
using BriviRel.Core.Helpers;
using BriviRel.Core.Interfaces;
using BriviRel.Core.Models;
using BriviRel.Core.Resources;
using BriviRel.Core.ViewModels.Base;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Entities.ModelViews;
using BriviRel.Service;
using BriviRel.Service.Utilities;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Navigation;
using Prism.Navigation.TabbedPages;
using Syncfusion.Data.Extensions;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

#endregion using

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// Tab child view model. It owns the list of the current tab, remembers the last tapped vehicle
    /// for the menu pages, and subscribes to aggregator events until OnDestroy.
    /// </summary>
    public class GroupListVehicleViewModel : TabbedPageChildVMBase
    {
        #region Field

        /// <summary>
        /// Used only to load the vehicle groups that GroupVehicle needs to build the group labels.
        /// </summary>
        private readonly IVehicleOnlineService _vehicleOnlineService;
        private readonly IMapper _mapper;
        private readonly IPopupServices _popupServices;
        private readonly IGeocodeService _geocodeService;
        /// <summary>
        /// Created only when online addresses are enabled for the company. Its Elapsed handler runs
        /// UpdateAddress, and OnDestroy stops and disposes it.
        /// </summary>
        private System.Timers.Timer timer;
        /// <summary>
        /// Debounce source for text search. Each keystroke cancels the source of the previous
        /// keystroke before creating a new one.
        /// </summary>
        private CancellationTokenSource cts;
        /// <summary>
        /// Backing field of SearchedText. It is reset to null whenever the list is rebuilt by
        /// status, group or company.
        /// </summary>
        public string searchedText;
        /// <summary>
        /// Backing field of the status chips. Each entry carries the count of vehicles in that
        /// status.
        /// </summary>
        private ObservableCollection<VehicleStatusViewModel> listVehilceStatus;
        /// <summary>
        /// Total vehicle count shown with the status chips. InitVehicleStatus sets it from
        /// ListVehicle.
        /// </summary>
        public int countVehicle;
        private VehicleStatusViewModel selectedStatus;

        #endregion Field

        #region Command

        public ICommand ShowHelpCommand { get; private set; }
        public ICommand ChangeSortCommand { get; private set; }
        public ICommand SearchVehicleCommand { get; private set; }
        public ICommand TapListVehicleCommand { get; private set; }
        public ICommand SelectStatusVehicleCommand { get; private set; }

        #endregion Command

        #region Constructor

        /// <summary>
        /// The list on screen. It is always replaced with a new collection, never edited in place,
        /// so the view sees one property change per rebuild.
        /// </summary>
        private ObservableCollection<VehicleOnlineViewModel> listVehicle = new ObservableCollection<VehicleOnlineViewModel>();
        /// <summary>
        /// Group and status filtered list that text search runs on. It is kept apart from
        /// ListVehicle so that clearing the search can restore every vehicle in the chosen status.
        /// </summary>
        private List<VehicleOnlineViewModel> ListVehicleByStatus = new List<VehicleOnlineViewModel>();
        /// <summary>
        /// Address cache keyed by VehicleId. InitDicAddress rebuilds it from ListVehicle, and live
        /// updates replace single entries.
        /// </summary>
        private Dictionary<long, VehicleAddress> DicVehicleAddress = new Dictionary<long, VehicleAddress>();

        /// <summary>
        /// Cache of vehicle groups. When it is empty, the next GroupVehicle call fetches the groups
        /// again, which is why a company change clears it.
        /// </summary>
        private List<VehicleGroupModel> ListVehicleGroup = new List<VehicleGroupModel>();

        /// <summary>
        /// Sets up the commands, subscribes to the live position, reload and company events, and
        /// starts the address timer only if the company uses addresses. It builds the first list
        /// only when vehicle data is already loaded.
        /// </summary>
        public GroupListVehicleViewModel(INavigationService navigationService, IMapper mapper, IPopupServices popupServices
            , IGeocodeService geocodeService
            , IVehicleOnlineService vehicleOnlineService
            ) : base(navigationService)
        {
            ShowHelpCommand = new DelegateCommand(ShowHelp);
            ChangeSortCommand = new DelegateCommand(ChangeSort);
            TapListVehicleCommand = new DelegateCommand<ItemTappedEventArgs>(TapListVehicle);
            SearchVehicleCommand = new DelegateCommand<TextChangedEventArgs>(SearchVehiclewithText);
            SelectStatusVehicleCommand = new DelegateCommand<ItemTappedEventArgs>(SelectStatusVehicle);

            this._mapper = mapper;
            this._popupServices = popupServices;
            this._geocodeService = geocodeService;
            this._vehicleOnlineService = vehicleOnlineService;
            // Each subscription is undone in OnDestroy.
            EventAggregator.GetEvent<ReceiveSendCarEvent>().Subscribe(OnReceiveSendCarSignalR);
            EventAggregator.GetEvent<OnReloadVehicleOnline>().Subscribe(OnReLoadVehicleOnlineCarSignalR);
            EventAggregator.GetEvent<SelectedCompanyEvent>().Subscribe(OnCompanyChanged);
            if (CompanyConfigurationHelper.VehicleOnlineAddressEnabled)
            {
                SetTimeAddress();
            }
            // Runs last, so the services and the timer exist before the first list is built.
            GetListVehicleOnline();
        }

        #endregion Constructor

        #region Override

        /// <summary>
        /// Handles one navigation parameter at a time, in a fixed order: VehicleGroups,
        /// FavoriteVehicle, MenuPageItem, then pagetoNavigation. The first one found is handled and
        /// the rest are ignored.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // An int array of group IDs. An empty array later means that every group is shown.
            var vehicleGroupsParam = parameters?.GetValue<int[]>("VehicleGroups");

            if (vehicleGroupsParam != null)
            {
                // Stored before filtering, because ListVehicleByGroup and InitVehicleList read
                // this value later.
                VehicleGroups = vehicleGroupsParam;
                UpdateVehicleByVehicleGroup(vehicleGroupsParam);
                return;
            }

            // The favorite flag always applies to currentVehicle, the vehicle last tapped in
            // TapListVehicle.
            if (parameters.ContainsKey("FavoriteVehicle"))
            {
                var isFavoritesParam = parameters?.GetValue<bool>("FavoriteVehicle");
                if (isFavoritesParam != null)
                {
                    bool isFavorites = (bool)isFavoritesParam;
                    SetFavoritesVehicle(currentVehicle, isFavorites);
                    return;
                }
            }

            // The menu action is run against currentVehicle through GoToPageAction.
            if (parameters.ContainsKey("MenuPageItem"))
            {
                var menuType = parameters?.GetValue<MenuKeyType>("MenuPageItem");
                if (menuType != null)
                {
                    MenuKeyType menuType1 = (MenuKeyType)menuType;
                    GoToPageAction(menuType1);
                    return;
                }
            }

            // A page key string that OnNavigateMenu turns into a tab switch or a page push.
            if (parameters.ContainsKey("pagetoNavigation"))
            {
                var menuKey = parameters?.GetValue<string>("pagetoNavigation");
                if (menuKey != null)
                {
                    OnNavigateMenu(menuKey);
                }
            }
        }

        /// <summary>
        /// Unsubscribes from every event the constructor subscribed to, so the aggregator no longer
        /// calls this view model. The timer handler is detached before disposal so that a pending
        /// tick cannot run UpdateAddress afterwards.
        /// </summary>
        public override void OnDestroy()
        {
            EventAggregator.GetEvent<ReceiveSendCarEvent>().Unsubscribe(OnReceiveSendCarSignalR);
            EventAggregator.GetEvent<OnReloadVehicleOnline>().Unsubscribe(OnReLoadVehicleOnlineCarSignalR);
            EventAggregator.GetEvent<SelectedCompanyEvent>().Unsubscribe(OnCompanyChanged);
            if (timer != null)
            {
                timer.Stop();
                timer.Elapsed -= UpdateTimeAddress;
                timer.Dispose();
                timer = null;
            }
        }

        #endregion Override

        /// <summary>
        /// Bound list of the tab. GroupVehicle and SetSortOrder swap it for a new collection.
        /// </summary>
        public ObservableCollection<VehicleOnlineViewModel> ListVehicle
        {
            get { return listVehicle; }
            set { SetProperty(ref listVehicle, value); }
        }

        public string SearchedText
        {
            get { return searchedText; }
            set { SetProperty(ref searchedText, value); }
        }

        /// <summary>
        /// Status chips with their counts. InitVehicleStatus fills it, and CacularVehicleStatus
        /// refreshes the counts.
        /// </summary>
        public ObservableCollection<VehicleStatusViewModel> ListVehilceStatus
        {
            get { return listVehilceStatus; }
            set { SetProperty(ref listVehilceStatus, value); }
        }
        /// <summary>
        /// Set only when the detail popup is opened from TapListVehicle. Every menu action acts on
        /// this vehicle, and it is null until the first tap.
        /// </summary>
        private VehicleOnlineViewModel currentVehicle { get; set; }
        /// <summary>
        /// Computed on every read from ListVehicleOrigin, so each access maps and sorts again.
        /// GroupIDs holds comma-separated IDs, and a vehicle matches if any one of them is
        /// selected: with "3,7" and selected groups {7}, the vehicle is kept.
        /// </summary>
        private List<VehicleOnlineViewModel> ListVehicleByGroup
        {
            get
            {
                if (StaticSettings.ListVehicleOnline != null)
                {
                    if (VehicleGroups != null && VehicleGroups.Length > 0)
                    {
                        return ListVehicleOrigin.FindAll(v => v.GroupIDs.Split(',').ToList().Exists(g => VehicleGroups.Contains(Convert.ToInt32(g))));
                    }
                    return ListVehicleOrigin;
                }
                return new List<VehicleOnlineViewModel>();
            }
        }
        /// <summary>
        /// Builds a new sorted list from the shared online data on every read. It removes vehicles
        /// whose flags hide all features, marks favorites from FavoritesVehicleHelper, and sorts
        /// with the same keys as SetSortOrder. It returns an empty list while the shared data is
        /// null.
        /// </summary>
        private List<VehicleOnlineViewModel> ListVehicleOrigin
        {
            get
            {
                if (StaticSettings.ListVehicleOnline != null)
                {
                    var ListVehicleOnlineNew = new List<VehicleOnlineViewModel>();
                    var ListVehicleOnlineTemp = _mapper.MapListProperties<VehicleOnlineViewModel>(StaticSettings.ListVehicleOnline.Where(x => !StateVehicleExtension.IsHiddenAllFeature(x.Flags)).ToList(), false);
                    ListVehicleOnlineTemp.ForEach(x =>
                    {
                        if (FavoritesVehicleHelper.IsFavoritesVehicleOnline(x.VehiclePlate))
                        {
                            x.IsFavorite = true;
                        }
                    });
                    // Favorites always come first, then SortOrder from high to low. Codes 0 and 1
                    // then sort by private code, ascending or descending. Codes 2 and 3 sort by
                    // vehicle time, ascending or descending. Code 4 sorts by SortOrder ascending
                    // only, and any other code sorts by SortOrder descending only.
                    if (Settings.SortOrder == 0)
                    {
                        ListVehicleOnlineNew = ListVehicleOnlineTemp.OrderByDescending(x => x.IsFavorite).ThenByDescending(x => x.SortOrder).ThenBy(x => x.PrivateCode).ToList();
                    }
                    else if (Settings.SortOrder == 1)
                    {
                        ListVehicleOnlineNew = ListVehicleOnlineTemp.OrderByDescending(x => x.IsFavorite).ThenByDescending(x => x.SortOrder).ThenByDescending(x => x.PrivateCode).ToList();
                    }
                    else if (Settings.SortOrder == 2)
                    {
                        ListVehicleOnlineNew = ListVehicleOnlineTemp.OrderByDescending(x => x.IsFavorite).ThenByDescending(x => x.SortOrder).ThenBy(x => x.VehicleTime).ToList();
                    }
                    else if (Settings.SortOrder == 3)
                    {
                        ListVehicleOnlineNew = ListVehicleOnlineTemp.OrderByDescending(x => x.IsFavorite).ThenByDescending(x => x.SortOrder).ThenByDescending(x => x.VehicleTime).ToList();
                    }
                    else if (Settings.SortOrder == 4)
                    {
                        ListVehicleOnlineNew = ListVehicleOnlineTemp.OrderByDescending(x => x.IsFavorite).ThenBy(x => x.SortOrder).ToList();
                    }
                    else
                    {
                        ListVehicleOnlineNew = ListVehicleOnlineTemp.OrderByDescending(x => x.IsFavorite).ThenByDescending(x => x.SortOrder).ToList();
                    }
                    return ListVehicleOnlineNew;
                }
                return new List<VehicleOnlineViewModel>();
            }
        }

        public int CountVehicle
        {
            get { return countVehicle; }
            set { SetProperty(ref countVehicle, value); }
        }

        public VehicleStatusViewModel SelectedStatus
        {
            get { return selectedStatus; }
            set { SetProperty(ref selectedStatus, value); }
        }

        /// <summary>
        /// Recounts the status chips from the vehicles currently in ListVehicle, after they are
        /// mapped back to VehicleOnline. It sets the total count and resets the status filter to
        /// All.
        /// </summary>
        public void InitVehicleStatus()
        {
            var vehicleList = _mapper.MapListProperties<VehicleOnline>(ListVehicle.ToList(), false);
            VehicleStatusSelected = VehicleStatusGroup.All;
            CountVehicle = vehicleList.Count();

            var listVehicleStatus = new List<VehicleStatusViewModel>();
            // The company setting picks which helper dictionary supplies the statuses. Only the
            // enabled entries are kept.
            if (CompanyConfigurationHelper.UseNewSummaryIconOnline)
            {
                listVehicleStatus = new VehicleStatusHelper().DictVehicleStatusNew.Values.Where(x => x.IsEnable).ToList();
            }
            else
            {
                listVehicleStatus = new VehicleStatusHelper().DictVehicleStatus.Values.Where(x => x.IsEnable).ToList();
            }

            if (listVehicleStatus != null && listVehicleStatus.Count > 0)
            {
                // Each chip ID is cast to VehicleStatusGroup to count its vehicles. For example, a
                // chip with 5 matching vehicles gets a CountCar of 5.
                listVehicleStatus.ForEach(x => x.CountCar = vehicleList.GetCountCarByStatus((VehicleStatusGroup)x.ID));
                ListVehilceStatus = listVehicleStatus.ToObservableCollection();
                // The first enabled entry becomes the selected chip.
                SelectedStatus = ListVehilceStatus.First();
            }
        }

        private void ShowHelp()
        {
            SafeExecute(async () =>
            {
                await NavigationService.NavigateAsync("GroupListVehicleHelpPage", null, true);
            });
        }

        /// <summary>
        /// Asks for a sort mode and flips its direction on repeated choice. Plate switches 0 and 1,
        /// and from any other code goes to 1. Time sets 2 if the code is 3, otherwise 3. Default
        /// sets 4 if the code is 5, otherwise 5. For example, a code of 2 followed by Plate gives
        /// 1, plate descending.
        /// </summary>
        private async void ChangeSort()
        {
            var result = await PageDialog.DisplayActionSheetAsync(
                MobileResource.ListVehicle_Label_SortBy,
                MobileResource.Common_Button_Cancel,
                null,
                new string[] { MobileResource.ListVehicle_Label_ByVehiclePlate, MobileResource.ListVehicle_Label_ByTime, MobileResource.ListVehicle_Label_Default });

            if (MobileResource.ListVehicle_Label_ByVehiclePlate.Equals(result))
            {
                if (Settings.SortOrder == 0)
                {
                    Settings.SortOrder = 1;
                }
                else if (Settings.SortOrder == 1)
                {
                    Settings.SortOrder = 0;
                }
                else
                {
                    Settings.SortOrder = 1;
                }
            }
            else if (MobileResource.ListVehicle_Label_ByTime.Equals(result))
            {
                if (Settings.SortOrder == 3)
                {
                    Settings.SortOrder = 2;
                }
                else
                {
                    Settings.SortOrder = 3;
                }
            }
            else if (MobileResource.ListVehicle_Label_Default.Equals(result))
            {
                if (Settings.SortOrder == 5)
                {
                    Settings.SortOrder = 4;
                }
                else
                {
                    Settings.SortOrder = 5;
                }
            }
            else
            {
                // Cancel or a dismissed sheet leaves the sort code and the list untouched.
                return;
            }
            SetSortOrder();
        }

        /// <summary>
        /// Reorders ListVehicle by the saved sort code, using the same keys as ListVehicleOrigin.
        /// This replaces the group-based order that GroupVehicle set. When isUpdateStatus is true,
        /// the sorted list also becomes the base for text search.
        /// </summary>
        private void SetSortOrder(bool isUpdateStatus = true)
        {
            if (Settings.SortOrder == 0)
            {
                ListVehicle = ListVehicle.OrderByDescending(x => x.IsFavorite).ThenByDescending(x => x.SortOrder).ThenBy(x => x.PrivateCode).ToObservableCollection();
            }
            else if (Settings.SortOrder == 1)
            {
                ListVehicle = ListVehicle.OrderByDescending(x => x.IsFavorite).ThenByDescending(x => x.SortOrder).ThenByDescending(x => x.PrivateCode).ToObservableCollection();
            }
            else if (Settings.SortOrder == 2)
            {
                ListVehicle = ListVehicle.OrderByDescending(x => x.IsFavorite).ThenByDescending(x => x.SortOrder).ThenBy(x => x.VehicleTime).ToObservableCollection();
            }
            else if (Settings.SortOrder == 3)
            {
                ListVehicle = ListVehicle.OrderByDescending(x => x.IsFavorite).ThenByDescending(x => x.SortOrder).ThenByDescending(x => x.VehicleTime).ToObservableCollection();
            }
            else if (Settings.SortOrder == 4)
            {
                ListVehicle = ListVehicle.OrderByDescending(x => x.IsFavorite).ThenBy(x => x.SortOrder).ToObservableCollection();
            }
            else
            {
                ListVehicle = ListVehicle.OrderByDescending(x => x.IsFavorite).ThenByDescending(x => x.SortOrder).ToObservableCollection();
            }

            // Callers pass false when ListVehicle may be narrowed by an active search. In that
            // case the full status list in ListVehicleByStatus is kept, and clearing the search
            // still brings back every vehicle.
            if (isUpdateStatus)
            {
                ListVehicleByStatus = ListVehicle.ToList();
            }
        }

        /// <summary>
        /// Tapping a status chip clears the search text first, so the new status list is not
        /// narrowed by an old query.
        /// </summary>
        private void SelectStatusVehicle(ItemTappedEventArgs args)
        {
            SafeExecute(() =>
            {
                if (args.ItemData is VehicleStatusViewModel selected)
                {
                    SearchedText = null;
                    SearchVehicleWithStatus(selected);
                }
            });
        }

        /// <summary>
        /// Filters the group-filtered vehicles by the chosen status. It maps them to VehicleOnline
        /// for GetVehicleCarByStatus, sets their marker icons, maps them back and marks favorites
        /// again. It then stores the result as the search base, regroups, sorts and rebuilds the
        /// address cache.
        /// </summary>
        private void SearchVehicleWithStatus(VehicleStatusViewModel selected)
        {
            if (ListVehicleByGroup == null)
            {
                return;
            }
            if (selected != null)
            {
                // Stored before filtering, so the selected status matches what is shown.
                VehicleStatusSelected = (VehicleStatusGroup)selected.ID;

                var vehicleList = _mapper.MapListProperties<VehicleOnline>(ListVehicleByGroup, false)
                                            .GetVehicleCarByStatus((VehicleStatusGroup)selected.ID);

                if (vehicleList != null)
                {
                    vehicleList.ForEach(x =>
                    {
                        x.IconImage = IconCodeHelper.GetMarkerResource(x);
                    });
                    var listModel = _mapper.MapListProperties<VehicleOnlineViewModel>(vehicleList, false);
                    listModel.ForEach(x =>
                    {
                        if (FavoritesVehicleHelper.IsFavoritesVehicleOnline(x.VehiclePlate))
                        {
                            x.IsFavorite = true;
                        }
                    });
                    // Set before GroupVehicle, and SetSortOrder overwrites it with the sorted
                    // ListVehicle.
                    ListVehicleByStatus = listModel;
                    GroupVehicle(listModel);
                    SetSortOrder();
                    InitDicAddress();
                }
            }
        }

        /// <summary>
        /// Refreshes the chip counts from the group-filtered vehicles without changing the selected
        /// chip or the shown list.
        /// </summary>
        public void CacularVehicleStatus()
        {
            var vehicleList = _mapper.MapListProperties<VehicleOnline>(ListVehicleByGroup, false);
            if (ListVehilceStatus != null && ListVehilceStatus.Count > 0)
            {
                ListVehilceStatus.ForEach(x => x.CountCar = vehicleList.GetCountCarByStatus((VehicleStatusGroup)x.ID));
            }
        }

        /// <summary>
        /// Debounced search on the plate or private code, ignoring case. Each keystroke cancels the
        /// wait of the previous one, so only text left unchanged for 500 ms is applied. For
        /// example, typing "51" then "51A" within half a second applies only "51A".
        /// </summary>
        private void SearchVehiclewithText(TextChangedEventArgs args)
        {
            if (ListVehicleByGroup == null || ListVehicleByStatus == null || args.NewTextValue == null)
            {
                return;
            }

            if (cts != null)
            {
                // Cancelling makes the pending Task.Delay throw, so the earlier task ends as
                // Canceled instead of producing a result.
                cts.Cancel(true);
            }
            cts = new CancellationTokenSource();
            Task.Run(async () =>
            {
                await Task.Delay(500, cts.Token);
                if (string.IsNullOrWhiteSpace(args.NewTextValue))
                {
                    // Empty or whitespace text restores the whole status list.
                    return ListVehicleByStatus;
                }
                return ListVehicleByStatus.FindAll(v => v.VehiclePlate.ToUpper().Contains(args.NewTextValue.ToUpper()) || v.PrivateCode.ToUpper().Contains(args.NewTextValue.ToUpper()));
            }, cts.Token).ContinueWith(task =>
            {
                // The filter runs on a pool thread, and the list changes are posted to the main
                // thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // ContinueWith also runs for cancelled or faulted tasks. Only a completed
                    // search may replace the list.
                    if (task.Status == TaskStatus.RanToCompletion)
                    {
                        GroupVehicle(task.Result);
                        InitDicAddress();
                        if (string.IsNullOrWhiteSpace(args.NewTextValue))
                        {
                            // Only a cleared search is sorted again, and this also stores the
                            // sorted list back as the search base.
                            SetSortOrder();
                        }
                    }
                });
            });
        }

        /// <summary>
        /// Applies a group selection from navigation: it clears the search, shows the vehicles of
        /// the given groups (or all vehicles for an empty array), and then resets the status chips
        /// and the address cache.
        /// </summary>
        public void UpdateVehicleByVehicleGroup(int[] vehiclegroup)
        {
            SearchedText = null;
            if (vehiclegroup.Length > 0)
            {
                var newList = ListVehicleOrigin.FindAll(v => v.GroupIDs.Split(',').ToList().Exists(g => vehiclegroup.Contains(Convert.ToInt32(g)))).ToList();

                GroupVehicle(newList);
            }
            else
            {
                GroupVehicle(ListVehicleOrigin);
            }

            // Status filtering is reset to All, so the search base becomes the whole group list.
            ListVehicleByStatus = ListVehicle.ToList();
            InitVehicleStatus();
            InitDicAddress();
        }

        /// <summary>
        /// Saves the favorite through FavoritesVehicleHelper by plate. It then sets the flag on the
        /// matching vehicle in both the shown list and the search base, and resorts so favorites
        /// move to the top. Nothing changes if the vehicle is not in ListVehicle.
        /// </summary>
        private void SetFavoritesVehicle(VehicleOnlineViewModel selected, bool isFavorites)
        {
            if (selected != null)
            {
                FavoritesVehicleHelper.UpdateFavoritesVehicleOnline(selected.VehiclePlate);
                var itemVehicle = ListVehicle.FirstOrDefault(x => x.VehicleId == selected.VehicleId);
                if (itemVehicle != null)
                {
                    itemVehicle.IsFavorite = isFavorites;
                    var itemVehicleStatus = ListVehicleByStatus.FirstOrDefault(x => x.VehicleId == selected.VehicleId);
                    if (itemVehicleStatus != null)
                    {
                        itemVehicleStatus.IsFavorite = isFavorites;
                    }
                    // Passing false keeps ListVehicleByStatus. Otherwise an active search would
                    // shrink the search base to the vehicles that match the query.
                    SetSortOrder(false);
                }
            }
        }

        /// <summary>
        /// Sends the vehicle, mapped to VehicleOnline, to the route tab.
        /// </summary>
        public void GoRoutePage(VehicleOnlineViewModel selected)
        {
            SafeExecute(async () =>
            {
                var model = _mapper.MapProperties<VehicleOnline>(selected, false);
                var parameters = new NavigationParameters
                {
                    { "VehicleOnline", model }
                };
                await NavigationService.SelectTabAsync("RoutePage", parameters);
            });
        }

        /// <summary>
        /// Opens the camera detail page when the vehicle has a camera package, otherwise the normal
        /// detail page.
        /// </summary>
        public void GoDetailPage(VehicleOnlineViewModel selected)
        {
            SafeExecute(async () =>
            {
                var model = _mapper.MapProperties<VehicleOnline>(selected, false);
                var parameters = new NavigationParameters
                {
                    { "CarDetail", model }
                };

                if (StaticSettings.ListBACameraPackage != null && StaticSettings.ListBACameraPackage.Count > 0)
                {
                    // Package plates carry a "_C" suffix: "ABC" is looked up as "ABC_C", and a
                    // plate that already contains "_C" is used as is.
                    var plate = selected.VehiclePlate.Contains("_C") ? selected.VehiclePlate : selected.VehiclePlate + "_C";
                    var checkPackage = StaticSettings.ListBACameraPackage
                                                     .FirstOrDefault(x => x.VehiclePlate == plate);
                    if (checkPackage != null)
                    {
                        await NavigationService.NavigateAsync("NavigationPage/VehicleDetailCameraPage", parameters, true);
                    }
                    else
                    {
                        await NavigationService.NavigateAsync("BaseNavigationPage/VehicleDetailPage", parameters, true);
                    }
                }
                else
                {
                    await NavigationService.NavigateAsync("BaseNavigationPage/VehicleDetailPage", parameters, true);
                }
            });
        }

        /// <summary>
        /// Opens image management if either base check on the plate passes. Otherwise it shows a
        /// notice with the private code and the support hotline, and Contact dials that hotline.
        /// </summary>
        public void GotoCameraPage(VehicleOnlineViewModel selected)
        {
            SafeExecute(async () =>
            {
                if (CheckVehcleHasImage(selected.VehiclePlate) || CheckVehcleHasIsQcvn31(selected.VehiclePlate))
                {
                    var parameters = new NavigationParameters
                    {
                        { "Vehicle", new CameraLookUpVehicleModel() { VehicleId = selected.VehicleId, VehiclePlate = selected.VehiclePlate, PrivateCode = selected.PrivateCode } }
                    };
                    await NavigationService.NavigateAsync("NavigationPage/ImageManagingPage", parameters, true);
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        var result = await PageDialog.DisplayAlertAsync(MobileResource.Common_Label_Notification,
                                                          string.Format(MobileResource.Common_Message_Feature_Car_Not_Support_Photo, selected.PrivateCode, MobileSettingHelper.HotlineGps),
                                                          MobileResource.Common_Label_Contact,
                                                          MobileResource.Common_Message_Skip);
                        if (result)
                        {
                            PhoneDialer.Open(MobileSettingHelper.HotlineGps);
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Opens the video monitor only when the vehicle has video and both the photo and the
        /// storage permission checks pass. If a permission check returns false, the method ends
        /// without navigating or showing a notice.
        /// </summary>
        public void GotoVideoPage(VehicleOnlineViewModel selected)
        {
            SafeExecute(async () =>
            {
                if (CheckVehcleHasVideo(selected.VehiclePlate))
                {
                    var photoPermission = await PermissionHelper.CheckPhotoPermissions();
                    var storagePermission = await PermissionHelper.CheckStoragePermissions();

                    if (photoPermission && storagePermission)
                    {
                        var model = _mapper.MapProperties<CameraLookUpVehicleModel>(selected, false);
                        var parameters = new NavigationParameters
                        {
                            { "Vehicle", model}
                        };
                        await NavigationService.NavigateAsync("NavigationPage/MonitorVideoListPage", parameters, true);
                    }
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        var result = await PageDialog.DisplayAlertAsync(MobileResource.Common_Label_Notification,
                                                          string.Format(MobileResource.Common_Message_Feature_Car_Not_Support_Video, selected.PrivateCode, MobileSettingHelper.HotlineGps),
                                                          MobileResource.Common_Label_Contact,
                                                          MobileResource.Common_Message_Skip);
                        if (result)
                        {
                            PhoneDialer.Open(MobileSettingHelper.HotlineGps);
                        }
                    });
                }
            });
        }

        /// <summary>
        /// The mobile setting chooses between the newer support issue page and the older client
        /// support page. Both receive the vehicle mapped to Vehicle.
        /// </summary>
        public void GotoSupportPage(VehicleOnlineViewModel selected)
        {
            SafeExecute(async () =>
            {
                var model = _mapper.MapProperties<Vehicle>(selected, false);
                var parameters = new NavigationParameters
                        {
                            { "Vehicle", model }
                        };

                if (MobileSettingHelper.IsUseNewSupportIssue)
                {
                    await NavigationService.NavigateAsync("NavigationPage/SupportIssuePage", parameters, true);
                }
                else
                {
                    await NavigationService.NavigateAsync("NavigationPage/SupportClientPage", parameters, true);
                }
            });
        }

        /// <summary>
        /// Same checks as GotoVideoPage, but opens video playback.
        /// </summary>
        public void GotoVideoPlaybackPage(VehicleOnlineViewModel selected)
        {
            SafeExecute(async () =>
            {
                if (CheckVehcleHasVideo(selected.VehiclePlate))
                {
                    var photoPermission = await PermissionHelper.CheckPhotoPermissions();
                    var storagePermission = await PermissionHelper.CheckStoragePermissions();

                    if (photoPermission && storagePermission)
                    {
                        var model = _mapper.MapProperties<CameraLookUpVehicleModel>(selected, false);
                        var parameters = new NavigationParameters
                        {
                            { "Vehicle", model}
                        };

                        await NavigationService.NavigateAsync("NavigationPage/PlaybackVideoPage", parameters, true);
                    }
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        var result = await PageDialog.DisplayAlertAsync(MobileResource.Common_Label_Notification,
                                                          string.Format(MobileResource.Common_Message_Feature_Car_Not_Support_Video, selected.PrivateCode, MobileSettingHelper.HotlineGps),
                                                          MobileResource.Common_Label_Contact,
                                                          MobileResource.Common_Message_Skip);
                        if (result)
                        {
                            PhoneDialer.Open(MobileSettingHelper.HotlineGps);
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Selects one of four online map tabs. The app type picks the motorbike or the standard
        /// tab, and the user cluster setting picks the clustered or the unclustered one.
        /// </summary>
        public void GoOnlinePage(VehicleOnlineViewModel selected)
        {
            SafeExecute(async () =>
            {
                var model = _mapper.MapProperties<Vehicle>(selected, false);
                var parameters = new NavigationParameters
                        {
                            { "Vehicle", model }
                        };
                if (App.AppType == AppType.TramHanhTrinhXeMay)
                {
                    if (MobileUserSettingHelper.EnableShowCluster)
                    {
                        await NavigationService.SelectTabAsync("OnlinePageMoto", parameters);
                    }
                    else
                    {
                        await NavigationService.SelectTabAsync("OnlinePageNoClusterMoto", parameters);
                    }
                }
                else
                {
                    if (MobileUserSettingHelper.EnableShowCluster)
                    {
                        await NavigationService.SelectTabAsync("OnlinePage", parameters);
                    }
                    else
                    {
                        await NavigationService.SelectTabAsync("OnlinePageNoCluster", parameters);
                    }
                }
            });
        }

        /// <summary>
        /// Checks only for video support, with no permission checks, before opening the export
        /// page.
        /// </summary>
        public void GotoExportVideoPage(VehicleOnlineViewModel selected)
        {
            SafeExecute(async () =>
            {
                if (CheckVehcleHasVideo(selected.VehiclePlate))
                {
                    var model = _mapper.MapProperties<CameraLookUpVehicleModel>(selected, false);
                    var parameters = new NavigationParameters
                    {
                        { "Vehicle", model }
                    };
                    await NavigationService.NavigateAsync("BaseNavigationPage/ExportVideoPage", parameters, true);
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        var result = await PageDialog.DisplayAlertAsync(MobileResource.Common_Label_Notification,
                                                          string.Format(MobileResource.Common_Message_Feature_Car_Not_Support_Video, selected.PrivateCode, MobileSettingHelper.HotlineGps),
                                                          MobileResource.Common_Label_Contact,
                                                          MobileResource.Common_Message_Skip);
                        if (result)
                        {
                            PhoneDialer.Open(MobileSettingHelper.HotlineGps);
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Runs a detail popup menu choice on currentVehicle. Menu types not listed do nothing.
        /// </summary>
        public void GoToPageAction(MenuKeyType menuTupe)
        {
            switch (menuTupe)
            {
                case MenuKeyType.Route:
                    GoRoutePage(currentVehicle);
                    break;

                case MenuKeyType.VehicleDetail:
                    GoDetailPage(currentVehicle);
                    break;

                case MenuKeyType.Images:
                    GotoCameraPage(currentVehicle);
                    break;

                case MenuKeyType.Video:
                    GotoVideoPage(currentVehicle);
                    break;

                case MenuKeyType.VideoPlayback:
                    GotoVideoPlaybackPage(currentVehicle);
                    break;

                case MenuKeyType.Online:
                    GoOnlinePage(currentVehicle);
                    break;

                case MenuKeyType.HelpCustomer:
                    GotoSupportPage(currentVehicle);
                    break;

                case MenuKeyType.ExportVideo:
                    GotoExportVideoPage(currentVehicle);
                    break;
            }
        }

        /// <summary>
        /// Maps a page key to a tab switch or a vehicle page. Unknown keys are pushed as
        /// NavigationPage/{menuKey}, with currentVehicle passed as VehicleRoute.
        /// </summary>
        public async void OnNavigateMenu(string menuKey)
        {
            switch (menuKey)
            {
                case "ListVehiclePage":
                    await NavigationService.SelectTabAsync("ListVehiclePage");
                    break;

                case "OnlinePage":
                    if (MobileUserSettingHelper.EnableShowCluster)
                    {
                        await NavigationService.SelectTabAsync("OnlinePage");
                    }
                    else
                    {
                        await NavigationService.SelectTabAsync("OnlinePageNoCluster");
                    }
                    break;

                case "RoutePage":
                    await NavigationService.SelectTabAsync("RoutePage");
                    break;

                case "CameraManagingPage":
                case "MonitorVideoListPage":
                    GotoVideoPage(currentVehicle);
                    break;

                case "CameraTimeChart":
                case "CameraRestream":
                case "PlaybackVideoPage":
                    GotoVideoPlaybackPage(currentVehicle);
                    break;

                case "ImageManagingPage":
                    GotoCameraPage(currentVehicle);
                    break;

                case "ListCameraVehicle":
                    GotoCameraV1Page(currentVehicle);
                    break;
                default:
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        SafeExecute(async () =>
                        {
                            // The progress overlay stays up until the page push completes, and is
                            // disposed when the using block ends.
                            using (var hubService = new HUDService(MobileResource.Common_Message_Processing))
                            {
                                var model = _mapper.MapProperties<Vehicle>(currentVehicle, false);
                                var parameters = new NavigationParameters
                                {
                                        { "VehicleRoute", model }
                                };
                                await NavigationService.NavigateAsync($"NavigationPage/{menuKey}", parameters, true);
                            }
                        }));
                        break;
                    }
            }
        }

        /// <summary>
        /// Needs image support only. It passes a Vehicle built by hand with just the plate, ID,
        /// IMEI and private code.
        /// </summary>
        public void GotoCameraV1Page(VehicleOnlineViewModel selected)
        {
            SafeExecute(async () =>
            {
                if (CheckVehcleHasImage(selected.VehiclePlate))
                {
                    var model = new Vehicle()
                    {
                        VehiclePlate = selected.VehiclePlate,
                        VehicleId = selected.VehicleId,
                        Imei = selected.Imei,
                        PrivateCode = selected.PrivateCode
                    };

                    var parameters = new NavigationParameters
                    {
                        { "Vehicle", model}
                    };

                    await NavigationService.NavigateAsync("NavigationPage/ListCameraVehicle", parameters, true);
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        var result = await PageDialog.DisplayAlertAsync(MobileResource.Common_Label_Notification,
                                                          string.Format(MobileResource.Common_Message_Feature_Car_Not_Support_Photo, selected.PrivateCode, MobileSettingHelper.HotlineGps),
                                                          MobileResource.Common_Label_Contact,
                                                          MobileResource.Common_Message_Skip);
                        if (result)
                        {
                            PhoneDialer.Open(MobileSettingHelper.HotlineGps);
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Opens the detail popup for a tapped vehicle and remembers it as currentVehicle. A
        /// vehicle whose service is stopped shows the debt message instead, when that setting is
        /// on, and currentVehicle is left unchanged.
        /// </summary>
        private void TapListVehicle(ItemTappedEventArgs args)
        {
            SafeExecute(async () =>
            {
                if (args.ItemData is VehicleOnlineViewModel selected)
                {
                    if (selected.MessageId.IsVehicleStopService() && MobileSettingHelper.IsUseVehicleDebtMoney)
                    {
                        // The detailed message is preferred, and the short one is used when the
                        // detail is null or empty.
                        var content = String.IsNullOrEmpty(selected.MessageDetailBAP) ? selected.MessageBAP : selected.MessageDetailBAP;
                        ShowInfoMessageDetailBAP(content);
                        return;
                    }
                    currentVehicle = selected;

                    var parameters = new NavigationParameters
                    {
                        { "vehicleItem", selected },
                    };
                    await NavigationService.NavigateAsync("DetailVehiclePopup", parameters, true);
                }
            });
        }

        private async void ShowInfoMessageDetailBAP(string content)
        {
            var title = MobileResource.Common_Message_Warning;
            await _popupServices.ShowNotificatonPopup(title, content);
        }

        #region Register Event

        /// <summary>
        /// Applies a live update to the matching vehicle in the shown list. Vehicles that are
        /// filtered out of ListVehicle are not updated here.
        /// </summary>
        private void OnReceiveSendCarSignalR(VehicleOnline carInfo)
        {
            var car = ListVehicle.FirstOrDefault(x => x.VehicleId == carInfo.VehicleId);
            if (car == null)
            {
                return;
            }

            if (car != null)
            {
                car.Velocity = carInfo.Velocity;
                car.GPSTime = carInfo.GPSTime;
                car.VehicleTime = carInfo.VehicleTime;
                car.StopTime = carInfo.StopTime;
                car.IconCode = carInfo.IconCode;
                car.State = carInfo.State;
                // A zero or negative odometer value keeps the last known total.
                if (carInfo.TotalKm > 0)
                {
                    car.TotalKm = carInfo.TotalKm;
                }
                car.Temperature = carInfo.Temperature;
                car.StatusEngineer = carInfo.StatusEngineer;
                car.IconImage = IconCodeHelper.GetMarkerResource(carInfo);
                // Runs before Lat and Lng are overwritten, because the check compares the old
                // position in car with the new one in carInfo. A lookup is flagged only when the
                // vehicle is moving with the engine on and GeoHelper.IsBetweenLatlng returns false
                // for the two points.
                if (CompanyConfigurationHelper.VehicleOnlineAddressEnabled)
                {
                    bool isGetAddress = false;
                    if (carInfo.IsMovingAndEngineON() && !GeoHelper.IsBetweenLatlng(car.Lat, car.Lng, carInfo.Lat, carInfo.Lng))
                    {
                        isGetAddress = true;
                    }
                    UpdateDicAdrress(carInfo, isGetAddress);
                }
                car.Lat = carInfo.Lat;
                car.Lng = carInfo.Lng;
            }
        }

        /// <summary>
        /// Rebuilds everything from the shared data: it clears the search, labels the vehicles,
        /// applies the current group selection, sets the search base, recounts the statuses and
        /// refreshes the address cache. Errors are logged and not passed on.
        /// </summary>
        private void InitVehicleList()
        {
            try
            {
                SearchedText = null;
                if (StaticSettings.ListVehicleOnline != null && StaticSettings.ListVehicleOnline.Count > 0)
                {
                    // Partner companies need a company selected first. Without one, a five-second
                    // message is shown instead.
                    if (!UserHelper.isCompanyPartner(UserInfo.CompanyType))
                    {
                        GroupVehicle(ListVehicleOrigin);
                    }
                    else
                    {
                        if (Settings.CurrentCompany != null && Settings.CurrentCompany.FK_CompanyID > 0)
                        {
                            UpdateVehicleByCompany();
                        }
                        else
                        {
                            DisplayMessage.ShowMessageInfo(MobileResource.Common_Message_SelectCompany, 5000);
                        }
                    }
                }
                else
                {
                    // Missing data is replaced with an empty list, so the getters and later
                    // reloads work on an empty collection.
                    StaticSettings.ListVehicleOnline = new List<VehicleOnline>();
                    GroupVehicle(ListVehicleOrigin);
                }

                if (VehicleGroups != null && VehicleGroups.Length > 0)
                {
                    var newlist = ListVehicleOrigin.FindAll(v => v.GroupIDs.Split(',').ToList().Exists(g => VehicleGroups.Contains(Convert.ToInt32(g)))).ToList();
                    GroupVehicle(newlist);
                }
                else
                {
                    GroupVehicle(ListVehicleOrigin);
                }
                // The search base is the fresh sorted group list, not the grouped ListVehicle.
                ListVehicleByStatus = ListVehicleByGroup;
                InitVehicleStatus();
                InitDicAddress();
            }
            catch (Exception ex)
            {
                Logger.WriteError(MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Builds the list only when vehicle data exists, so an empty load does not wipe the shown
        /// list.
        /// </summary>
        private void GetListVehicleOnline()
        {
            if (StaticSettings.ListVehicleOnline != null && StaticSettings.ListVehicleOnline.Count > 0)
            {
                InitVehicleList();
            }
        }

        /// <summary>
        /// True forces a full rebuild even when the data is empty. False rebuilds only if data
        /// exists.
        /// </summary>
        private void OnReLoadVehicleOnlineCarSignalR(bool arg)
        {
            if (arg)
            {
                InitVehicleList();
            }
            else
            {
                GetListVehicleOnline();
            }
        }

        /// <summary>
        /// The event carries a company ID that is not used. The rebuild relies on the groups
        /// fetched again for CurrentComanyID.
        /// </summary>
        private void OnCompanyChanged(int e)
        {
            UpdateVehicleByCompany();
        }

        #endregion Register Event

        #region Function

        /// <summary>
        /// Clearing the group cache makes GroupVehicle fetch the groups of the new company before
        /// labelling.
        /// </summary>
        public void UpdateVehicleByCompany()
        {
            SearchedText = null;
            ListVehicleGroup?.Clear();
            GroupVehicle(ListVehicleOrigin);
            InitVehicleStatus();
            InitDicAddress();
        }

        /// <summary>
        /// Counts the vehicles whose last listed group ID is not among the loaded groups. For
        /// example, with only group 3 known, "3,9" is counted and "9,3" is not.
        /// </summary>
        public int SumVehicleNoGroup(List<VehicleOnlineViewModel> Vehilcle, List<VehicleGroupModel> GroupVehicle)
        {
            int countVehicleNoGroup = 0;
            foreach (var item in Vehilcle)
            {
                var eachgroup = item.GroupIDs.Split(',').Select(x => int.Parse(x)).ToArray();
                for (int i = 0; i < eachgroup.Length; i++)
                {
                    var group = GroupVehicle.FirstOrDefault(x => x.PK_VehicleGroupID == eachgroup[i]);
                    if (i == eachgroup.Length - 1 && group == null)
                    {
                        countVehicleNoGroup += 1;
                    }
                }
            }
            return countVehicleNoGroup;
        }

        /// <summary>
        /// Labels each vehicle with the names of its groups and with counts, then publishes the
        /// list with vehicles in more groups first and then by group name. The groups are fetched
        /// only when the cache is empty.
        /// </summary>
        public void GroupVehicle(List<VehicleOnlineViewModel> Vehilcle)
        {
            TryExecute(async () =>
            {
                // Despite its name, this is true when the cache is null or empty, that is, when
                // the fetch below runs.
                var isGroupsLoaded = ListVehicleGroup == null || !ListVehicleGroup.Any();
                if (isGroupsLoaded)
                {
                    // The groups depend on both the user and the current company.
                    var result = await _vehicleOnlineService.GetListVehicleGroupAsync(UserInfo.UserId, CurrentComanyID);
                    ListVehicleGroup = result;
                }
                // Computed once for the whole list, and used in every no-group label.
                int countVehicleNoGroup = SumVehicleNoGroup(Vehilcle, ListVehicleGroup);

                foreach (var item in Vehilcle)
                {
                    if (String.IsNullOrEmpty(item.GroupIDs))
                    {
                        return;
                    }

                    // Compares the raw GroupIDs strings, so "3,7" and "7,3" count as different
                    // sets.
                    var countVehicleGroup = Vehilcle.Count(x => x.GroupIDs == item.GroupIDs);

                    var name = string.Empty;
                    var eachgroup = item.GroupIDs.Split(',').Select(x => int.Parse(x)).ToArray();
                    var num = eachgroup.Length;
                    // Sorted so that the names always follow ascending group ID, whatever order
                    // the string has.
                    Array.Sort(eachgroup);

                    for (int i = 0; i < eachgroup.Length; i++)
                    {
                        var group = ListVehicleGroup.FirstOrDefault(x => x.PK_VehicleGroupID == eachgroup[i]);
                        if (group != null)
                        {
                            if (String.IsNullOrEmpty(name))
                            {
                                name = group.Name;
                            }
                            else
                            {
                                name = $"{name}, {group.Name}";
                            }
                        }
                        else
                        {
                            // Unknown IDs are dropped from the group count. For example, "3,7,9"
                            // with only 3 and 7 loaded gives 2.
                            num--;
                        }
                    }

                    item.CountGroup = num;
                    item.CountVehicleGroup = countVehicleGroup;
                    item.GroupName = name;

                    // For example, 4 vehicles with "3,7" and groups 3 "A" and 7 "B" give "(4),(2)
                    // A, B". A single group gives "(4) A", and no known group gives the no-group
                    // count with the localized no-group text.
                    if (num > 1)
                    {
                        item.VehicleGroupName = $"({countVehicleGroup}),({num}) {name.Trim()}";
                    }
                    else
                    {
                        if (String.IsNullOrEmpty(item.GroupName))
                        {
                            item.VehicleGroupName = $"({countVehicleNoGroup}) {MobileResource.No_Vehicle_Group}";
                        }
                        else
                        {
                            item.VehicleGroupName = $"({countVehicleGroup}) {name.Trim()}";
                        }
                    }
                }

                ListVehicle = Vehilcle.OrderByDescending(x => x.CountGroup).ThenBy(x => x.GroupName).ToObservableCollection();
                // The callers took the status counts and the addresses from the list shown before the groups came.
                if (isGroupsLoaded)
                {
                    InitVehicleStatus();
                    InitDicAddress();
                }
            });
        }

        #endregion Function

        #region Get Address
        /// <summary>
        /// Snapshots the position and the last address of each shown vehicle, keyed by VehicleId.
        /// ToDictionary throws on a duplicate key, so each VehicleId may appear only once in
        /// ListVehicle. Coordinates are stored as float.
        /// </summary>
        private void InitDicAddress()
        {
            DicVehicleAddress = ListVehicle.Select(x => new VehicleAddress()
            {
                VehicleID = x.VehicleId,
                Lat = (float)x.Lat,
                Lng = (float)x.Lng,
                Address = x.CurrentAddress
            }).ToDictionary(x => x.VehicleID);
        }

        /// <summary>
        /// Replaces the cache entry of a vehicle that is already cached, and sets whether a lookup
        /// is needed. The new entry carries no address. A later update with isLoadAddress false
        /// also clears a lookup that is still pending.
        /// </summary>
        private void UpdateDicAdrress(VehicleOnline vehicle, bool isLoadAddress)
        {
            if (DicVehicleAddress != null && DicVehicleAddress.ContainsKey(vehicle.VehicleId))
            {
                var address = new VehicleAddress()
                {
                    VehicleID = vehicle.VehicleId,
                    Lat = (float)vehicle.Lat,
                    Lng = (float)vehicle.Lng,
                    IsGetAddress = isLoadAddress
                };
                DicVehicleAddress[vehicle.VehicleId] = address;
            }
        }

        /// <summary>
        /// Runs on each timer tick. It geocodes the flagged positions in the background, then
        /// writes the results to the shown vehicles matched by ID and clears their flags, so the
        /// same positions are not looked up again.
        /// </summary>
        private void UpdateAddress()
        {
            if (DicVehicleAddress != null)
            {
                var lst = DicVehicleAddress.Values.ToList();
                var lstAddress = lst.Where(x => x.IsGetAddress).ToList();
                if (lstAddress != null && lstAddress.Count > 0)
                {
                    RunOnBackground(async () =>
                    {
                        // One batch request covers every flagged position, and its results are
                        // matched back by GeoHelper.UpdateAddress.
                        return await _geocodeService.GetListAddressByListLatLng(lstAddress.Select(x => new GeocodeRequest { Lat = x.Lat, Lng = x.Lng }).ToList());
                    }, (result) =>
                    {
                        if (result != null && result.Count > 0)
                        {
                            lstAddress = GeoHelper.UpdateAddress(lstAddress, result, "Address");
                            foreach (var item in ListVehicle)
                            {
                                var address = lstAddress.FirstOrDefault(x => x.VehicleID == item.VehicleId);
                                if (address != null)
                                {
                                    item.CurrentAddress = address.Address;
                                    address.IsGetAddress = false;
                                }
                            }
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Timer.Interval is in milliseconds and the timer repeats by default, so UpdateAddress
        /// runs every TimeCallAddress milliseconds until OnDestroy.
        /// </summary>
        private void SetTimeAddress()
        {
            timer = new System.Timers.Timer();
            timer.Interval = MobileSettingHelper.TimeCallAddress;
            timer.Elapsed += new ElapsedEventHandler(UpdateTimeAddress);
            timer.Start();
        }

        /// <summary>
        /// Elapsed is raised on a pool thread, and UpdateAddress does the geocoding through
        /// RunOnBackground.
        /// </summary>
        private void UpdateTimeAddress(object sender, ElapsedEventArgs e)
        {
            UpdateAddress();
        }
        #endregion
    }
}
