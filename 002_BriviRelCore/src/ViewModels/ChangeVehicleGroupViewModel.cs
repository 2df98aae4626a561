/*
 * Backs a screen where the user picks vehicles and then moves on to a group-selection page with
 * their ids. On navigation, vehicles are built from StaticSettings.ListVehicleOnline on a
 * background task, then mapped, sorted and stored on the main thread in ListVehicleOrigin (the
 * full list) and ListVehicle (what is shown). Selection lives in the IsSelected flag of the items
 * in ListVehicleOrigin. Row taps and the select-all flag keep each other in step through
 * OnPropertyChanged. Search waits 500 ms, cancelling any earlier pending search, before
 * ListVehicle is replaced with a filtered subset.
 */
using System;
using BriviRel.Service;
using Prism.Navigation;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms.Extensions;
using System.ComponentModel;
using Prism.Commands;
using BriviRel.Utilities;
using System.Reflection;
using System.Linq;
using Xamarin.Forms;
using System.Threading;
using BriviRel.Service.Utilities;
using BriviRel.Core.Extensions;
using System.Windows.Input;
using Syncfusion.ListView.XForms;
using Plugin.FirebasePushNotification;

namespace BriviRel.Core.ViewModels
{
    public class ChangeVehicleGroupViewModel : ViewModelBase
    {
        /// <summary>
        /// Replaced on every search keystroke after the previous one is cancelled, so only the
        /// latest pending search gets past its delay.
        /// </summary>
        CancellationTokenSource cts;
        private readonly IMapper _mapper;
        private readonly IVehicleGroupService _vehicleGroupService;

        /// <summary>
        /// Full unfiltered list that every selection check and both navigation commands read;
        /// ListVehicle may hold only a filtered subset of its items.
        /// </summary>
        private List<CameraLookUpVehicleModel> ListVehicleOrigin = new List<CameraLookUpVehicleModel>();
        List<CameraLookUpVehicleModel> listVehicle = new List<CameraLookUpVehicleModel>();
        public ChangeVehicleGroupViewModel(
            INavigationService navigationService,
            IMapper mapper,
            IVehicleGroupService vehicleGroupService) : base(navigationService)
        {
            _mapper = mapper;
            _vehicleGroupService = vehicleGroupService;

            SelectVehicleRowCommand = new DelegateCommand<object>(OnSelectVehicleRow);
            SearchVehicleCommand = new DelegateCommand<TextChangedEventArgs>(SearchVehicle);

            GotoSelectGroupCommand = new DelegateCommand(GotoSelectGroup);
            GotoGroupRemoveCommand = new DelegateCommand(GotoRemoveGroup);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            var isSuccessSaveGroup = false;
            // Only an explicit true "IsSuccessSaveGroup" counts; null parameters, a missing key or
            // false all keep the current selection.
            if (parameters != null && parameters.TryGetValue("IsSuccessSaveGroup", out bool success) && success)
            {
                isSuccessSaveGroup = success;
            }

            // Nếu không có nhóm nào được chỉnh sửa, vẫn giữ chọn xe hiện tại
            // Nếu có nhóm mới được tạo, không giữ chọn xe hiện tại
            InitVehicleData(!isSuccessSaveGroup);

            Title = MobileResource.SupportClient_Title_Group_SelectVehicle;
        }

        /// <summary>
        /// Runs SelectAllVehicle whenever IsSelectAllVehicle changes, including when it is
        /// recomputed after a row tap or a reload, not only when the user toggles it.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);

            switch (args.PropertyName)
            {
                case nameof(IsSelectAllVehicle):
                    SelectAllVehicle();
                    break;
                default: break;
            }
        }

        public List<CameraLookUpVehicleModel> ListVehicle
        {
            get { return listVehicle; }
            set { SetProperty(ref listVehicle, value); }
        }

        bool isSelectAllVehicle;
        public bool IsSelectAllVehicle { get { return isSelectAllVehicle; } set { SetProperty(ref isSelectAllVehicle, value); } }

        public ICommand SelectVehicleRowCommand { get; set; }

        public ICommand SearchVehicleCommand { get; set; }
        public ICommand GotoSelectGroupCommand { get; set; }
        public ICommand GotoGroupRemoveCommand { get; set; }

        void InitVehicleData(bool keepSelected = false)
        {
            // Loading runs off the UI thread, and the continuation marshals back to the main
            // thread because it changes bound lists and selection flags.
            _ = Task.Run(() => GetListVehicle())
            .ContinueWith(task =>
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    if (task.Status == TaskStatus.RanToCompletion)
                    {
                        try
                        {
                            var listVehicleIdsSelected = new List<long>();
                            if (keepSelected)
                            {
                                // The selected ids are captured before the lists are cleared and
                                // replaced, because the old items are discarded below.
                                listVehicleIdsSelected = ListVehicleOrigin.Where(s => s.IsSelected).Select(s => s.VehicleId).ToList();
                            }

                            ListVehicleOrigin.Clear();
                            // After a load, both fields point at the same list object (see below),
                            // so this clear can act on the list that was already cleared just
                            // above.
                            ListVehicle.Clear();

                            if (task.Result != null && task.Result.Count > 0)
                            {
                                // Higher SortOrder comes first, and ties are ordered by
                                // PrivateCode; for example, orders 5, 9, 9 with codes B and A on
                                // the nines give A(9), B(9), then 5.
                                var sortByLastActiveData = task.Result.OrderByDescending(x => x.SortOrder)
                                    .ThenBy(x => x.PrivateCode).ToList();

                                var listVehicleMapper = _mapper.MapListProperties<CameraLookUpVehicleModel>(sortByLastActiveData);
                                ListVehicleOrigin = listVehicleMapper;
                                // Both properties receive the same list instance, so until a
                                // search assigns a new list, ListVehicle and ListVehicleOrigin are
                                // one object.
                                ListVehicle = listVehicleMapper;
                            }

                            // Chọn tất cả những xe trước đó được chọn
                            if (IsSelectAllVehicle)
                            {
                                // With select-all on, every loaded vehicle is selected, including
                                // ones that were not in the previous list. The flag's value does
                                // not change here, so no property-change handling runs.
                                ListVehicleOrigin.ForEach(s => s.IsSelected = true);
                            }
                            else
                            {
                                // Ids that no longer appear in the loaded list are dropped without
                                // notice.
                                if (listVehicleIdsSelected.Any())
                                {
                                    foreach (var item in ListVehicleOrigin)
                                    {
                                        if (listVehicleIdsSelected.Contains(item.VehicleId))
                                        {
                                            item.IsSelected = true;
                                        }
                                    }

                                    // Recomputes the flag from the restored selection. If it turns
                                    // true, SelectAllVehicle selects everything, which is already
                                    // the case; if false, nothing is cleared, because not all
                                    // items are selected.
                                    IsSelectAllVehicle = ListVehicleOrigin.All(s => s.IsSelected);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.WriteError(MethodBase.GetCurrentMethod().Name, ex);
                        }
                    }
                    else if (task.IsFaulted)
                    {
                        Logger.WriteError(MethodBase.GetCurrentMethod().Name, task.Exception);
                    }
                });
            });
        }

        /// <summary>
        /// A failure while building is logged, and whatever vehicles were added before it are still
        /// returned.
        /// </summary>
        public List<Vehicle> GetListVehicle()
        {
            var listVehicle = new List<Vehicle>();
            try
            {
                List<VehicleOnline> listSource = new List<VehicleOnline>();
                // Driver apps get every online vehicle; other app types leave out vehicles whose
                // MessageId is one of five message types.
                if (App.AppType == AppType.Driver)
                    listSource = StaticSettings.ListVehicleOnline;
                else
                    listSource = StaticSettings.ListVehicleOnline.Where(x => x.MessageId != (int)MessageType.Comprehensive && x.MessageId != (int)MessageType.AlarmListener && x.MessageId != (int)MessageType.LogInOut && x.MessageId != (int)MessageType.FuelVariation && x.MessageId != (int)MessageType.StopMove).ToList();

                foreach (var iitem in listSource)
                {
                    // Vehicles whose Flags mark every feature as hidden are never offered for
                    // selection.
                    if (iitem.Flags.IsHiddenAllFeature())
                    {
                        continue;
                    }
                    listVehicle.Add(AddListVehicle(iitem));
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(MethodBase.GetCurrentMethod().Name, ex);
            }
            return listVehicle.Distinct().ToList();
        }

        /// <summary>
        /// Copies only the listed fields from the online record into a new Vehicle; all other
        /// Vehicle members keep their defaults.
        /// </summary>
        Vehicle AddListVehicle(VehicleOnline listOnline)
        {
            var vehicle = new Vehicle
            {
                VehicleId = listOnline.VehicleId,
                VehiclePlate = listOnline.VehiclePlate,
                PrivateCode = listOnline.PrivateCode,
                GroupIDs = listOnline.GroupIDs,
                Imei = listOnline.Imei,
                IconImage = listOnline.IconImage,
                VehicleTime = listOnline.VehicleTime,
                Velocity = listOnline.Velocity,
                SortOrder = listOnline.SortOrder,
                IconCode = listOnline.IconCode,
                IsEnableAcc = listOnline.IsEnableAcc,
                IsDuplicateIMEI = listOnline.IsDuplicateIMEI
            };

            return vehicle;
        }

        private void SelectAllVehicle()
        {
            if (IsSelectAllVehicle)
            {
                foreach (var item in ListVehicleOrigin)
                {
                    item.IsSelected = true;
                }
            }
            else
            {
                // Clears everything only if all items are still selected. Example: three vehicles
                // are all selected and one is tapped off. The tap sets IsSelectAllVehicle to
                // false, this branch then sees that not all are selected, and the other two stay
                // selected. Unchecking select-all while all three are selected clears all three.
                if (ListVehicleOrigin.All(s => s.IsSelected))
                {
                    foreach (var item in ListVehicleOrigin)
                    {
                        item.IsSelected = false;
                    }
                }
            }
        }
        private void OnSelectVehicleRow(object args)
        {
            if (args is Syncfusion.ListView.XForms.ItemTappedEventArgs selectedItemData)
            {
                if (selectedItemData.ItemData is CameraLookUpVehicleModel model)
                {
                    // Toggles the tapped item and then derives select-all from the full list, so
                    // hidden filtered-out selections still count.
                    model.IsSelected = !model.IsSelected;
                    IsSelectAllVehicle = ListVehicleOrigin.All(s => s.IsSelected);
                }
            }
        }

        private void SearchVehicle(TextChangedEventArgs args)
        {
            // Cancelling the previous source makes its pending Task.Delay end in cancellation, so
            // the earlier search stops before it filters anything.
            cts?.Cancel(true);
            cts = new CancellationTokenSource();
            RunOnBackground(() => SearchDataAsync(args), response =>
            {
                ListVehicle = response;
            });
        }
        private async Task<List<CameraLookUpVehicleModel>> SearchDataAsync(TextChangedEventArgs args)
        {
            // The delay uses the current search's token, so text typed within 500 ms restarts the
            // wait instead of filtering on every keystroke.
            await Task.Delay(500, cts.Token); //make task wait, for reset typing data keyword  
            if (string.IsNullOrWhiteSpace(args.NewTextValue))
                return ListVehicleOrigin.ToList();
            // Matching is on PrivateCode only via UnSignContains; vehicles with a null PrivateCode
            // never match a non-empty search.
            return ListVehicleOrigin.FindAll(vg => vg.PrivateCode != null && vg.PrivateCode.UnSignContains(args.NewTextValue));
        }

        /// <summary>
        /// Sends the selected ids with ChangeVehicleGroupMode set to true, whereas GotoSelectGroup
        /// sends false to the same page.
        /// </summary>
        private void GotoRemoveGroup()
        {
            SafeExecute(async () =>
            {
                if (!ListVehicleOrigin.Any(s => s.IsSelected))
                {
                    DisplayMessage.ShowMessageError(MobileResource.InsuranceInfor_Message_Select_Vehicle, 5000);
                    return;
                }
                var listVehicleSelected = ListVehicleOrigin.Where(s => s.IsSelected).Select(s => s.VehicleId).ToList();

                // Despite its name, "NumberOfVehicleSelected" carries the list of selected vehicle
                // ids, not a count.
                await NavigationService.NavigateAsync($"ChangeVehicleGroupSelectGroupPage", new NavigationParameters
            {
                { "ChangeVehicleGroupMode", true },
                { "NumberOfVehicleSelected", listVehicleSelected},
            }, false, true);
            });
        }
        private void GotoSelectGroup()
        {
            SafeExecute(async () =>
            {
                // Selection is checked on the full list, so vehicles hidden by the current search
                // still count and are still sent.
                if (!ListVehicleOrigin.Any(s => s.IsSelected))
                {
                    DisplayMessage.ShowMessageError(MobileResource.InsuranceInfor_Message_Select_Vehicle, 5000);
                    return;
                }
                var listVehicleSelected = ListVehicleOrigin.Where(s => s.IsSelected).Select(s => s.VehicleId).ToList();

                await NavigationService.NavigateAsync($"ChangeVehicleGroupSelectGroupPage", new NavigationParameters
            {
                { "ChangeVehicleGroupMode", false },
                { "NumberOfVehicleSelected", listVehicleSelected},
            }, false, true);
            });
        }

    }
}
