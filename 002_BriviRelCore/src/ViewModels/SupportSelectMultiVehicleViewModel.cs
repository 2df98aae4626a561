/*
 * Shows a list of online vehicles that can be checked for a support request, filtered and sorted
 * by the support category passed in at navigation, and returns the checked vehicles to the
 * previous page. Initialize stores the incoming selection and category, then GetListVehicle builds
 * ListVehicleOrigin from StaticSettings.ListVehicleOnline and copies its checks onto the displayed
 * ListVehicle. Tapping, check-all and search all work on ListVehicle. Search filters from
 * ListVehicleOrigin, so clearing the text restores the full list. The stop-service toggle merges
 * the current list into the stored selection and rebuilds, which only changes the
 * ConditionalRequest filter.
 */
using System;
using BriviRel.Core.Extensions;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service.Utilities;
using BriviRel.Utilities.Extensions;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Core.ViewModels
{
    public class SupportSelectMultiVehicleViewModel : ViewModelBase
    {
        #region --Private--
        private readonly IMapper _mapper;
        private SupportCategoryResponse selectedSupportCategory = new SupportCategoryResponse();
        private bool isSelectedAllVehicle;
        /// <summary>
        /// Read only by the ConditionalRequest filter, where it adds stop-service vehicles to the
        /// debt-money ones.
        /// </summary>
        private bool isSelectedVehicleStopService;
        /// <summary>
        /// Holds the pending search delay so that a newer keystroke can cancel the older one.
        /// </summary>
        private CancellationTokenSource cts;
        /// <summary>
        /// Vehicle checks received at navigation, matched by VehicleId when the list is rebuilt;
        /// the stop-service toggle also merges into it.
        /// </summary>
        private List<VehicleOnline> ListSelectedVehicle = new List<VehicleOnline>();
        /// <summary>
        /// The full filtered and sorted list for the current category; search always filters from
        /// this, never from the displayed list.
        /// </summary>
        private List<VehicleOnline> ListVehicleOrigin = new List<VehicleOnline>();
        #endregion

        #region -- Public --
        public SupportSelectMultiVehicleViewModel(INavigationService navigationService, IMapper mapper) : base(navigationService)
        {
            _mapper = mapper;

            SelectListVehicleCommand = new DelegateCommand(SelectListVehicle);
            CheckListVehicleCommand = new DelegateCommand<ItemTappedEventArgs>(CheckListVehicle);
            CheckAllListVehicleCommand = new DelegateCommand(CheckAllListVehicle);
            SelectVehicleStopServiceCommand = new DelegateCommand(SelectVehicleStopService);
            SearchCommand = new DelegateCommand<TextChangedEventArgs>(Search);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            Title = "Chọn phương tiện hỗ trợ";


            // Both keys must be present with the expected types. Otherwise nothing is loaded and
            // ListVehicle stays empty.
            if (parameters.ContainsKey("Vehicle") && parameters.TryGetValue("Vehicle", out List<VehicleOnline> vehicles) && parameters.ContainsKey("Support") && parameters.TryGetValue("Support", out SupportCategoryResponse support))
            {
                ListSelectedVehicle = vehicles;
                SelectedSupportCategory = support;
                GetListVehicle();
            }
            
        }
        #endregion

        #region -- Properties - Bindable--
        public SupportCategoryResponse SelectedSupportCategory { get => selectedSupportCategory; set => SetProperty(ref selectedSupportCategory, value); }
        private ObservableCollection<VehicleOnline> listVehicle = new ObservableCollection<VehicleOnline>();
        public ObservableCollection<VehicleOnline> ListVehicle { get => listVehicle; set => SetProperty(ref listVehicle, value); }
        public bool IsSelectedAllVehicle { get => isSelectedAllVehicle; set => SetProperty(ref isSelectedAllVehicle, value); }
        public bool IsSelectedVehicleStopService { get => isSelectedVehicleStopService; set => SetProperty(ref isSelectedVehicleStopService, value); }
        #endregion

        #region -- Commands--
        public DelegateCommand SelectListVehicleCommand { get; set; }
        public DelegateCommand SelectVehicleStopServiceCommand { get; set; }
        public DelegateCommand<ItemTappedEventArgs> CheckListVehicleCommand { get; set; }
        public DelegateCommand CheckAllListVehicleCommand { get; set; }
        public DelegateCommand<TextChangedEventArgs> SearchCommand { get; set; }
        #endregion

        #region -- Methods --

        /// <summary>
        /// Does nothing when the global vehicle list is null or empty. If the category code matches
        /// none of the branches, ListVehicleOrigin keeps its previous contents, which start as an
        /// empty list.
        /// </summary>
        private void GetListVehicle()
        {
            if (StaticSettings.ListVehicleOnline != null && StaticSettings.ListVehicleOnline.Count > 0)
            {
                // Vehicles whose flags hide all features are dropped before mapping, so no
                // category can show them.
                var listVehicle = _mapper.MapListProperties<VehicleOnline>(StaticSettings.ListVehicleOnline.Where(x => !x.Flags.IsHiddenAllFeature()).ToList(), false);
                List<VehicleOnline> listVehicleFiltter = new List<VehicleOnline>();
                if (SelectedSupportCategory.Code == SupportCategoryEnum.GPSLost.ToDescription())
                {
                    listVehicleFiltter = listVehicle.Where(x => x.MessageId != (int)MessageType.Comprehensive && x.MessageId != (int)MessageType.AlarmListener && x.MessageId != (int)MessageType.LogInOut
                                                      && x.MessageId != 3 && x.MessageId != 2).ToList();
                    // The boolean key is sorted descending, so vehicles that have lost GPS or GSM
                    // come first. Each group is then sorted by PrivateCode.
                    ListVehicleOrigin = listVehicleFiltter.OrderByDescending(x => StateVehicleExtension.IsLostGPS(x.GPSTime, x.VehicleTime) || StateVehicleExtension.IsLostGSM(x.VehicleTime)).ThenBy(x => x.PrivateCode).ToList();
                }
                else if(SelectedSupportCategory.Code == SupportCategoryEnum.OverSpeed.ToDescription())
                {
                    listVehicleFiltter = listVehicle.Where(x => x.MessageId != (int)MessageType.Comprehensive && x.MessageId != (int)MessageType.AlarmListener
                                                      && x.MessageId != (int)MessageType.LogInOut).ToList();                                                     
                    ListVehicleOrigin = listVehicleFiltter.OrderBy(x => x.PrivateCode).ToList();
                }
                else if (SelectedSupportCategory.Code == SupportCategoryEnum.ConditionalRequest.ToDescription())
                {
                    foreach (var item in listVehicle)
                    {
                        // && binds tighter than ||. Debt-money vehicles are always included;
                        // stop-service vehicles are included only while
                        // IsSelectedVehicleStopService is true.
                        if (item.MessageId.IsVehicleDebtMoney(item.DataExt) || IsSelectedVehicleStopService && item.MessageId.IsVehicleStopService())
                        {
                            listVehicleFiltter.Add(item);
                        }
                    }
                    ListVehicleOrigin = listVehicleFiltter.OrderBy(x => x.PrivateCode).ToList();
                }
                else if (SelectedSupportCategory.Code == SupportCategoryEnum.Sleep.ToDescription())
                {
                    listVehicleFiltter = listVehicle.Where(x => x.MessageId != (int)MessageType.Comprehensive && x.MessageId != (int)MessageType.AlarmListener 
                                                      && x.MessageId != (int)MessageType.LogInOut && x.MessageId != 3 && x.MessageId != 2).ToList();                                                 
                    ListVehicleOrigin = listVehicleFiltter.OrderBy(x => x.PrivateCode).ToList();
                }
                else if (SelectedSupportCategory.Code == SupportCategoryEnum.NotConditionalRequest.ToDescription())
                {
                    foreach (var item in listVehicle)
                    {
                        if (!item.MessageId.IsVehicleDebtMoney(item.DataExt))
                        {
                            listVehicleFiltter.Add(item);
                        }
                    }
                    ListVehicleOrigin = listVehicleFiltter.OrderBy(x => x.PrivateCode).ToList();
                }
                else if (SelectedSupportCategory.Code == SupportCategoryEnum.Electricity.ToDescription())
                {
                    listVehicleFiltter = listVehicle.Where(x => x.MessageId != (int)MessageType.Comprehensive && x.MessageId != (int)MessageType.AlarmListener 
                                                       && x.MessageId != (int)MessageType.LogInOut).ToList();      
               
                    // false sorts before true. Among vehicles with the same PrivateCode, those
                    // with MessageId 2 go last, then those with 1, then those with 0. The extra
                    // keys have no effect when PrivateCodes differ.
                    ListVehicleOrigin = listVehicleFiltter
                                       .OrderBy(x => x.PrivateCode)
                                       .ThenBy(x => x.MessageId == 2)
                                       .ThenBy(x => x.MessageId == 1)
                                       .ThenBy(x => x.MessageId == 0) 
                                       .ToList();
                }
                else if (SelectedSupportCategory.Code == SupportCategoryEnum.VehicleNoEnvironment.ToDescription())
                {
                    listVehicleFiltter = listVehicle.Where(x => x.MessageId != (int)MessageType.Comprehensive && x.MessageId != (int)MessageType.AlarmListener 
                                                     && x.MessageId != (int)MessageType.LogInOut && x.DeviceNetworkType == 2).ToList();                                                     
                    ListVehicleOrigin = listVehicleFiltter.OrderBy(x => x.PrivateCode).ToList();  
                }
                ListVehicle = ListVehicleOrigin.ToObservableCollection();
         
                // Checks are copied from the stored selection by VehicleId, in a nested loop
                // costing rows times selections. A vehicle absent from the selection keeps the
                // IsSelected value it already has.
                foreach (var item in ListVehicle)
                {
                    foreach (var itemSelected in ListSelectedVehicle)
                    {
                        if (item.VehicleId == itemSelected.VehicleId)
                        {
                            item.IsSelected = itemSelected.IsSelected;
                        }
                    }
                }

                // All returns true on an empty list, so an empty result shows the select-all box
                // as checked.
                IsSelectedAllVehicle = ListVehicle.All(x => x.IsSelected == true);
            }
        }

        private void CheckListVehicle(ItemTappedEventArgs args)
        {
            SafeExecute(() =>
            {
                // A tap whose ItemData is not a VehicleOnline is ignored. The select-all state is
                // recomputed over the visible items after each toggle.
                var vehicle = args.ItemData as VehicleOnline;
                if (vehicle != null)
                {
                    vehicle.IsSelected = !vehicle.IsSelected;
                    IsSelectedAllVehicle = ListVehicle.All(x => x.IsSelected == true);
                }
            });
        }

        private void CheckAllListVehicle()
        {
            SafeExecute(() =>
            {
                // The flag is flipped first and then applied to every visible item. After a search
                // narrows the list, only the matching vehicles change.
                IsSelectedAllVehicle = !IsSelectedAllVehicle;
                foreach (var item in ListVehicle)
                {
                    item.IsSelected = IsSelectedAllVehicle;
                }
            });
        }

        private void SelectVehicleStopService()
        {
            IsSelectedVehicleStopService = !IsSelectedVehicleStopService;
            // Stored entries whose VehicleId appears in ListVehicleOrigin are replaced by the
            // origin entries themselves. Stored entries with other VehicleIds are kept. This way
            // the rebuild takes its checks from the list as it stands now, not from the selection
            // passed at navigation.
            ListSelectedVehicle = ListSelectedVehicle.Where(x => !ListVehicleOrigin.Any(v => v.VehicleId == x.VehicleId)).Concat(ListVehicleOrigin).ToList();
            // Must run after the flag flip, because the ConditionalRequest branch reads the new
            // flag value while filtering.
            GetListVehicle();
        }

        private void SelectListVehicle()
        {
            SafeExecute(async () =>
            {
                // Only the visible list is read, so vehicles hidden by an active search are not
                // returned even if they were checked. The result goes back under the same
                // "Vehicle" key that Initialize reads.
                var VehicleSelected = ListVehicle.Where(x => x.IsSelected == true).ToList();
                var parameters = new NavigationParameters();
                parameters.Add("Vehicle", VehicleSelected);

                await NavigationService.GoBackAsync(parameters);
            });
        }

        private void Search(TextChangedEventArgs args)
        {
            // Debounce: each keystroke cancels the previous delay, so only text left unchanged for
            // 500 ms gets filtered.
            if (cts != null)
                cts.Cancel(true);
            cts = new CancellationTokenSource();
            RunOnBackground(async () =>
            {
                // A cancelled delay ends this run before it filters, so its result never reaches
                // the list.
                await Task.Delay(500, cts.Token);
                if (string.IsNullOrWhiteSpace(args.NewTextValue))
                {
                    return ListVehicleOrigin.ToList();
                }
                else
                {
                    // Vehicles with a null PrivateCode never match a non-empty search. Blank or
                    // whitespace text returns the whole origin list instead.
                    return ListVehicleOrigin.FindAll(x => x.PrivateCode != null && x.PrivateCode.UnSignContains(args.NewTextValue));
                }
            }, response =>  
            {
                ListVehicle = response.ToObservableCollection();
                // The select-all state reflects only the vehicles that match the search.
                IsSelectedAllVehicle = ListVehicle.All(x => x.IsSelected == true);
            });
        }
        #endregion
    }
}
