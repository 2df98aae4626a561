/*
 * A screen for picking one vehicle, or the "All" entry, as an alert filter. Initialize builds the
 * full list in the background from StaticSettings.ListVehicleOnline into ListVehicleOrigin.
 * OnNavigatedTo takes an optional group filter and a preselected vehicle. Group changes and search
 * text both wait 500 ms on the shared cts, filter ListVehicleOrigin through GetList, sort by
 * PrivateCode and publish the result as ListVehicle on the main thread. Tapping an item toggles
 * its check mark and navigates back, passing the tapped vehicle under "Vehicle" (null for the
 * "All" entry).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;
using Prism.Navigation;
using Prism.Commands;
using Plugin.FirebasePushNotification;
using BriviRel.Utilities;
using Newtonsoft.Json;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using BriviRel.Core.Extensions;
using Prism.Common;
using Syncfusion.ListView.XForms;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Core.ViewModels
{
    public class AlertFilterSelectVehicleViewModel : ViewModelBase
    {
        readonly IVehicleOnlineService vehicleOnlineService;
        /// <summary>
        /// Shared by UpdateVehicleByVehicleGroup and SearchVehicle: each call cancels the pending
        /// one, so only the last request inside a 500 ms window reaches GetList.
        /// </summary>
        CancellationTokenSource cts = null;
        bool _isExistData;
        public bool IsExistData { get => _isExistData; set => SetProperty(ref _isExistData, value); }

        VehicleLookUpType LookUpType = VehicleLookUpType.AllVehicle;
        /// <summary>
        /// Unfiltered source list that every filter pass starts from; ListVehicle holds only what
        /// is currently displayed.
        /// </summary>
        ObservableCollection<VehicleObject> ListVehicleOrigin = new ObservableCollection<VehicleObject>();
        ObservableCollection<VehicleObject> listVehicle = new ObservableCollection<VehicleObject>();

        public ObservableCollection<VehicleObject> ListVehicle
        {
            get => listVehicle;
            set => SetProperty(ref listVehicle, value);
        }
        /// <summary>
        /// Written only after the debounce delay in SearchVehicle and read by GetList.
        /// </summary>
        public string SeachValue { get; set; }
        public ICommand SearchVehicleCommand { get; private set; }
        public ICommand TapListVehicleCommand { get; private set; }
        public ICommand SelectedAllVehicleCommand { get; private set; }
        public ICommand GoBackCommand { get; private set; }
        bool isAllVehicleSelected;
        public bool IsAllVehicleSelected
        {
            get => isAllVehicleSelected;
            set => SetProperty(ref isAllVehicleSelected, value);
        }
        bool isAllVehicleNotConfigured = false;
        public bool IsAllVehicleNotConfigured
        {
            get => isAllVehicleNotConfigured;
            set => SetProperty(ref isAllVehicleNotConfigured, value);
        }

        /// <summary>
        /// Vehicle received through the "Vehicle" parameter; a VehicleId of 0 is treated as "all
        /// vehicles selected".
        /// </summary>
        Vehicle _selectedVehicle;

        public AlertFilterSelectVehicleViewModel(INavigationService navigationService,
            IVehicleOnlineService vehicleOnlineService) : base(navigationService)
        {
            this.vehicleOnlineService = vehicleOnlineService;

            SearchVehicleCommand = new DelegateCommand<TextChangedEventArgs>(SearchVehicle);
            TapListVehicleCommand = new DelegateCommand<ItemTappedEventArgs>(SelectedVehicle);
            SelectedAllVehicleCommand = new DelegateCommand(SelectedAllVehicle);
            GoBackCommand = new DelegateCommand(GoBack);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            InitData();
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            var groups = parameters?.GetValue<int[]>("VehicleGroups");
            if (groups != null)
            {
                VehicleGroups = groups;
                IsAllVehicleNotConfigured = false;
                // Re-runs the filter with the new groups, debounced like a search.
                UpdateVehicleByVehicleGroup();
            }

            if (parameters.TryGetValue<Vehicle>("Vehicle", out Vehicle selectedVehicle) && selectedVehicle != null)
            {
                _selectedVehicle = selectedVehicle;
                // The list may still be loading here, so InitData also calls GetCheckedVehicle
                // when its result arrives; whichever runs second applies the check mark.
                GetCheckedVehicle();
            }
        }

        void GetCheckedVehicle()
        {
            if (_selectedVehicle != null)
            {
                if (_selectedVehicle.VehicleId != 0)
                {
                    foreach (VehicleObject v in this.ListVehicleOrigin)
                    {
                        if (v.VehicleId == _selectedVehicle.VehicleId)
                        {
                            v.IsChecked = true;
                            break;
                        }
                    }
                }
                else
                {
                    // Only reached when VehicleId is 0, so this always sets true.
                    IsAllVehicleSelected = _selectedVehicle.VehicleId == 0;
                }
            }
        }

        void InitData()
        {
            // Skips loading while busy or offline, leaving both lists empty and IsExistData
            // unchanged.
            if (IsBusy || !IsConnected) return;
            this.RunOnBackground(() =>
            {
                var Result = new List<VehicleObject>();
                if (StaticSettings.ListVehicleOnline.Count > 0)
                {
                    // Sentinel "All" entry with VehicleId -1, added whenever any vehicle is
                    // online, even if all of them are hidden below.
                    Result.Add(new VehicleObject { VehicleId = -1, PrivateCode = MobileResource.AlertConfig_Label_All });
                }

                // Vehicles whose Flags report IsHiddenAllFeature are left out of the list
                // entirely.
                foreach (var v in StaticSettings.ListVehicleOnline.Where(x => !x.Flags.IsHiddenAllFeature()))
                {
                    VehicleObject vh = new VehicleObject();
                    vh.VehicleId = v.VehicleId;
                    vh.VehiclePlate = v.VehiclePlate;
                    vh.VehicleGroups = v.GroupIDs;
                    vh.IsChecked = false;
                    vh.PrivateCode = v.PrivateCode;

                    Result.Add(vh);
                }
                return Task.FromResult(Result);
            },
            (Result) =>
            {
                try
                {
                    ListVehicleOrigin.Clear();

                    ListVehicle.Clear();

                    if (Result != null && Result.Count > 0)
                    {
                        IsExistData = true;
                        // Both properties get new collections built from Result, rather than
                        // having the cleared ones refilled.
                        ListVehicleOrigin = Result.ToObservableCollection();
                        ListVehicle = Result.ToObservableCollection();
                        // Re-applies the preselected vehicle now that ListVehicleOrigin holds
                        // data.
                        GetCheckedVehicle();
                    }
                    else
                    {
                        IsExistData = false;
                    }
                }
                catch (Exception ex)
                {
                    IsExistData = false;

                    Logger.WriteError(MethodBase.GetCurrentMethod().Name, ex) ;
                }
            });
        }
        public void UpdateVehicleByVehicleGroup()
        {
            if (cts != null)
            {
                // Cancelling makes the pending Task.Delay throw, so that task ends as Canceled and
                // its continuation skips the update.
                cts.Cancel(true);
            }
            cts = new CancellationTokenSource();

            Task.Run(async () =>
            {
                await Task.Delay(500, cts.Token);
                return GetList(ListVehicleOrigin.ToList());
            }, cts.Token).ContinueWith((task) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (task.Status == TaskStatus.RanToCompletion)
                    {
                        // The "All" entry is sorted by its label like any other PrivateCode, so it
                        // is not pinned to the top.
                        var result = new ObservableCollection<VehicleObject>(task.Result.OrderBy(x => x.PrivateCode));
                        this.ListVehicle = result;

                        // All returns true for an empty list, so a filter that matches nothing
                        // also sets IsAllVehicleSelected.
                        var isAllChecked = ListVehicle.All(l => l.IsChecked);

                        this.IsAllVehicleSelected = isAllChecked;
                    }
                });
            });
        }


        void SearchVehicle(TextChangedEventArgs args)
        {
            if (cts != null)
            {
                cts.Cancel(true);
            }
            cts = new CancellationTokenSource();

            Task.Run(async () =>
            {
                await Task.Delay(500, cts.Token);
                // Stored only after the delay, so a keystroke cancelled by a newer one never
                // changes the search text.
                SeachValue = args.NewTextValue;
                return GetList(ListVehicleOrigin.ToList());
            }, cts.Token).ContinueWith((task) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (task.Status == TaskStatus.RanToCompletion)
                    {
                        var result = new ObservableCollection<VehicleObject>(task.Result.OrderBy(x => x.PrivateCode));
                        this.ListVehicle = result;

                        var isAllChecked = ListVehicle.All(l => l.IsChecked);

                        this.IsAllVehicleSelected = isAllChecked;
                    }
                });
            });
        }


        async void SelectedAllVehicle()
        {
            // Toggles the flag and copies it to the displayed items only; items hidden by the
            // current filter keep their state. The screen then closes without returning a
            // parameter.
            this.IsAllVehicleSelected = !this.IsAllVehicleSelected;
            foreach (VehicleObject obj in this.ListVehicle)
            {
                obj.IsChecked = IsAllVehicleSelected;
            }
            await NavigationService.GoBackAsync();
        }

        List<VehicleObject> GetList(List<VehicleObject> lst)
        {
            var itemsList = lst;
            // GroupIDs is a comma-separated string. For example, "3,7" is kept when VehicleGroups
            // contains 7. Items with null GroupIDs, such as the "All" entry, are dropped while
            // this filter is active.
            if (VehicleGroups != null && VehicleGroups.Length > 0)
            {
                itemsList = lst.FindAll(v => v.VehicleGroups != null && v.VehicleGroups.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList().Exists(g => VehicleGroups.Contains(Convert.ToInt32(g))));
            }

            // OnNavigatedTo resets this flag to false. When the flag is true, only the item whose
            // id equals the selected vehicle's id is kept. For example, id 42 becomes "42", a
            // single piece compared with the selected VehicleId.
            if (IsAllVehicleNotConfigured && _selectedVehicle != null)
            {
                itemsList = itemsList.FindAll(v => v.VehicleId.ToString().Split(',').ToList().Exists(g => _selectedVehicle.VehicleId == Convert.ToInt32(g)));
            }

            // Keeps items whose plate or PrivateCode matches the search text through
            // UnSignContains; null fields do not match.
            if (!string.IsNullOrWhiteSpace(SeachValue))
            {
                itemsList = itemsList.FindAll(v => (v.VehiclePlate != null && v.VehiclePlate.UnSignContains(SeachValue)) ||
                    (v.PrivateCode != null && v.PrivateCode.UnSignContains(SeachValue)));
            }

            return itemsList;
        }

        /// <summary>
        /// Toggles the tapped item in ListVehicle by id, recomputes IsAllVehicleSelected, then
        /// navigates back with the choice.
        /// </summary>
        void SelectedVehicle(ItemTappedEventArgs args)
        {
            SafeExecute(() =>
            {
                return Device.InvokeOnMainThreadAsync(async () =>
                {
                    var selectedVehicle = args.ItemData as VehicleObject;
                    if (selectedVehicle != null)
                    {
                        foreach (VehicleObject obj in this.ListVehicle)
                        {
                            if (obj.VehicleId == selectedVehicle.VehicleId)
                            {
                                // Takes the inverse of the tapped item's state and stops at the
                                // first id match.
                                obj.IsChecked = !selectedVehicle.IsChecked;
                                break;
                            }
                        }
                        var isAllChecked = this.ListVehicle.All(l => l.IsChecked);
                        this.IsAllVehicleSelected = isAllChecked;
                    }

                    var result = new NavigationParameters();
                    // The -1 sentinel maps to null, so choosing "All" returns no specific vehicle.
                    result.Add("Vehicle", selectedVehicle.VehicleId != -1 ? selectedVehicle : null);
                    await NavigationService.GoBackAsync(result);
                });
            });
        }

        /// <summary>
        /// Navigates back without a "Vehicle" parameter.
        /// </summary>
        async void GoBack()
        {
            await NavigationService.GoBackAsync();
        }
    }
}
