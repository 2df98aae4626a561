/*
 * Holds the filter state for a list of hidden vehicles: selected vehicle group ids, a hide status
 * and a transfer status, each with a display name. OnNavigatedTo first loads group names, then
 * restores the state from a FilterParams tuple. When there is no such tuple, it preselects every
 * group passed as VehicleGroupFull. Hide and transfer status are picked on the shared modal
 * combobox page, and the choice returns through SelectComboboxEvent into UpdateCombobox; groups
 * are picked on a separate lookup page. Confirm returns the three values as a tuple under
 * FilterParams, while reset clears them and returns ResetFilter instead.
 */
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using BriviRel.Utilities;
using BriviRel.Utilities.Extensions;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BriviRel.Core.ViewModels
{
    public class VehicleHideFilterViewModel : ViewModelBase
      {
        readonly IVehicleOnlineService _vehicleOnlineService;
        private string selectedVehicleGroupName;
        private string selectedFilterTypeName;
        private string selectedTransportTypeName;

        /// <summary>
        /// Group ids currently in the filter. They are sent to the group lookup page and returned
        /// in FilterParams.
        /// </summary>
        private List<int> selectedGroup = new List<int>();
        /// <summary>
        /// Both status fields are set from combobox keys by a plain integer cast. The keys listed
        /// in SelectHideStatus and SelectTransfer must therefore equal the enums' numeric values.
        /// </summary>
        private VehicleHideStatus vehicleHideStatus;
        private VehicleTransferStatus vehicleTransferStatus;
        /// <summary>
        /// Full group list, used here only to turn selected ids into names. It starts empty, so
        /// name lookup gives an empty string until a load succeeds.
        /// </summary>
        private List<VehicleGroupModel> VehicleGroupModels = new List<VehicleGroupModel>();

        public VehicleHideFilterViewModel(
            INavigationService navigationService,
           IVehicleOnlineService vehicleOnlineService) : base(navigationService)
        {
            // The add view model listens to the same event, so the type checks in UpdateCombobox
            // keep the two pickers' results apart.
            EventAggregator.GetEvent<SelectComboboxEvent>().Subscribe(UpdateCombobox);
            SelectHideStatusCommand = new DelegateCommand(SelectHideStatus);
            SelectTransferCommand = new DelegateCommand(SelectTransfer);
            ResetFilterCommand = new DelegateCommand(ResetFilter);
            SelectVehicleGroupFilterCommand = new DelegateCommand(SelectVehicleGroupFilter);
            ConfirmFilterCommand = new DelegateCommand(ConfirmFilter);
            _vehicleOnlineService = vehicleOnlineService;
        }
        public override void OnDestroy()
        {
            base.OnDestroy();

            EventAggregator.GetEvent<SelectComboboxEvent>().Unsubscribe(UpdateCombobox);
        }
        /// <summary>
        /// async void: the group list load is not awaited by Prism, so a failed load is caught
        /// here.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                VehicleGroupModels = await _vehicleOnlineService.GetListVehicleGroupAsync(UserInfo.UserId, CurrentComanyID);
            }
            catch (Exception ex)
            {
                // If the list cannot be loaded, group names stay empty and the screen still opens.
                System.Diagnostics.Debug.WriteLine(ex);
                VehicleGroupModels = new List<VehicleGroupModel>();
            }
            // Read back as (List<int>, VehicleHideStatus, VehicleTransferStatus), the same element
            // types in the same order as the tuple ConfirmFilter sends.
            if (parameters.TryGetValue("FilterParams", out (List<int> vehicleGroups, VehicleHideStatus vehicleHideStatus, VehicleTransferStatus vehicleTransferStatus) res))
            {
                selectedGroup = res.vehicleGroups;
                vehicleHideStatus = res.vehicleHideStatus;
                vehicleTransferStatus = res.vehicleTransferStatus;
                // Names are joined with a comma and no space, in the order of VehicleGroupModels
                // rather than selectedGroup. Ids without a loaded group are dropped; for example,
                // ids 5 and 9 with only 9 loaded give just that group's name.
                SelectedVehicleGroupName = string.Join(",", VehicleGroupModels.Where(s => selectedGroup.Contains(s.PK_VehicleGroupID)).Select(s => s.Name));
                // Here the labels come from the enum descriptions, while later picks use the
                // combobox Value text.
                SelectedFilterTypeName = res.vehicleHideStatus.ToDescription();
                SelectedTransportTypeName = res.vehicleTransferStatus.ToDescription();
            }
            else
            {
                if (parameters.TryGetValue("VehicleGroupFull", out List<VehicleGroupModel> res2))
                {
                    // Without saved filter params, every group passed in VehicleGroupFull starts
                    // selected, and the statuses keep their current values.
                    selectedGroup = res2.Select(s => s.PK_VehicleGroupID).ToList();
                    SelectedVehicleGroupName = string.Join(",", VehicleGroupModels.Where(s => selectedGroup.Contains(s.PK_VehicleGroupID)).Select(s => s.Name));
                }
            }
        }
        public string SelectedVehicleGroupName
        {
            get { return selectedVehicleGroupName; }
            set { SetProperty(ref selectedVehicleGroupName, value); }
        }
        public string SelectedFilterTypeName
        {
            get { return selectedFilterTypeName; }
            set { SetProperty(ref selectedFilterTypeName, value); }
        }
        public string SelectedTransportTypeName
        {
            get { return selectedTransportTypeName; }
            set { SetProperty(ref selectedTransportTypeName, value); }
        }

        public DelegateCommand ConfirmFilterCommand { get; private set; }
        public DelegateCommand ResetFilterCommand { get; private set; }


        public DelegateCommand SelectVehicleGroupFilterCommand { get; private set; }
        public DelegateCommand SelectHideStatusCommand { get; private set; }
        public DelegateCommand SelectTransferCommand { get; private set; }

        public override void UpdateCombobox(ComboboxResponse param)
        {
            // SelectHideStatus tags its picks with ComboboxType.Zone, so that tag identifies a
            // hide status here.
            if (param.ComboboxType == ComboboxType.Zone)
            {
                // Key 2, for example, becomes (VehicleHideStatus)2. The value is not checked
                // against the enum's defined members.
                vehicleHideStatus = (VehicleHideStatus)Convert.ToInt32(param.Key.ToString());
                SelectedFilterTypeName = param.Value.ToString();
            }
            else if (param.ComboboxType == ComboboxType.VehicleOnlineTransport)
            {
                vehicleTransferStatus = (VehicleTransferStatus)Convert.ToInt32(param.Key.ToString());
                SelectedTransportTypeName = param.Value.ToString();
            }
        }

        private void SelectHideStatus()
        {
            SafeExecute(async () =>
            {
                // Keys 0 to 2 are cast straight to VehicleHideStatus in UpdateCombobox.
                var listTypeFilter = new List<ComboboxRequest>
                {
                    new ComboboxRequest
                    {
                        Key = 0,
                        Value = "Tất cả"
                    },
                    new ComboboxRequest
                    {
                        Key = 1,
                        Value = "Ẩn giám sát"
                    },
                    new ComboboxRequest
                    {
                        Key = 2,
                        Value = "Ẩn tất cả"
                    }
                };

                await NavigationService.NavigateAsync("BaseNavigationPage/ComboboxPage", new NavigationParameters
                {
                    { "dataCombobox", listTypeFilter },
                    {"ComboboxType", ComboboxType.Zone },
                    {"Title", "Chọn trạng thái ẩn" }
                }, useModalNavigation: true, animated: true);
            });
        }
        private void SelectTransfer()
        {
            SafeExecute(async () =>
            {
                // Display order differs from key order: key 2 is listed before key 1.
                // UpdateCombobox uses the keys, not the positions, as VehicleTransferStatus
                // values.
                var listTypeFilter = new List<ComboboxRequest>
                {
                    new ComboboxRequest
                    {
                        Key = 0,
                        Value = "Tất cả"
                    },
                    new ComboboxRequest
                    {
                        Key = 2,
                        Value = "Hiện tích truyền"
                    },
                    new ComboboxRequest
                    {
                        Key = 1,
                        Value = "Ẩn tích truyền"
                    }
                };

                await NavigationService.NavigateAsync("BaseNavigationPage/ComboboxPage", new NavigationParameters
                {
                    { "dataCombobox", listTypeFilter },
                    {"ComboboxType", ComboboxType.VehicleOnlineTransport },
                    {"Title", "Chọn trạng thái tích truyền TCĐB" }
                }, useModalNavigation: true, animated: true);
            });
        }

        private void ResetFilter()
        {
            SafeExecute(async () =>
            {
                // The display text is reset to the same text used for key 0 in both pickers. The
                // enums go back to their default, which is numeric 0.
                SelectedFilterTypeName = "Tất cả";
                SelectedTransportTypeName = "Tất cả";
                SelectedVehicleGroupName = null;
                selectedGroup = new List<int>();
                vehicleHideStatus = default(VehicleHideStatus);
                vehicleTransferStatus = default(VehicleTransferStatus);

                // Sends ResetFilter instead of FilterParams, so the cleared fields themselves are
                // not passed back.
                await NavigationService.GoBackAsync(new NavigationParameters
                {
                    { "ResetFilter", true }
                });
            });
        }

        private void ConfirmFilter()
        {
            SafeExecute(async () =>
            {
                // Sends the current state without validation. With no picks made and no parameters
                // received, this is an empty group list and the default statuses.
                await NavigationService.GoBackAsync(new NavigationParameters
                {
                    {"FilterParams",(selectedGroup, vehicleHideStatus, vehicleTransferStatus) } ,
                });
            });
        }

        private void SelectVehicleGroupFilter()
        {
            SafeExecute(async () =>
            {
                NavigationParameters param = new NavigationParameters();
                // ToArray hands the lookup page a copy of the current ids as an int array.
                param.Add("VehicleGroupsSelected", selectedGroup.ToArray());
                await NavigationService.NavigateAsync("BaseNavigationPage/VehicleGroupLookUp", param, useModalNavigation: true, animated: true);
            });
        }

    }
}
