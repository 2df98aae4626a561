/*
 * Collects a reason, an optional note and a transfer choice for a set of vehicles received through
 * navigation, then sends one hide request covering all of them. Navigation parameters fill the
 * vehicle list and preset the hide flags. The reason list is fetched in the background when the
 * page initializes. It is shown on a modal combobox page, and the pick comes back through
 * SelectComboboxEvent into UpdateCombobox. Save checks permission and required fields, asks for
 * confirmation and posts the request. It then copies the new flags onto the cached online vehicles
 * and returns to the root page with a refresh flag.
 */
using BriviRel.Core.Events;
using BriviRel.Core.Resources;
using BriviRel.Core.Views;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using BriviRel.Utilities;
using BriviRel.Utilities.Extensions;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.Data.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xamarin.Forms;
using Syncfusion.XForms.Buttons;
using Syncfusion.SfPicker.XForms;
using Xamarin.Essentials;
using BriviRel.Core.Extensions;

namespace BriviRel.Core.ViewModels
{
    public class VehicleHideAddViewModel : ViewModelBase
    {
        /// <summary>
        /// Public page reference; in this class it is read only in OnNavigatedTo, and the checkbox
        /// preset there is skipped while it is null.
        /// </summary>
        public VehicleHideAddPage page;
        private readonly IVehicleHideService _vehicleHideService;

        /// <summary>
        /// Id of the chosen reason, set by UpdateCombobox and sent as Reason. It stays 0 until a
        /// pick arrives, and Save checks SelectedReasonName rather than this value.
        /// </summary>
        private int reasonId;

        private string description;
        private bool isHideAllFeature;
        /// <summary>
        /// Nullable so Save can tell "not chosen yet" (null) apart from an explicit true or false.
        /// Save stops with an error while it is null.
        /// </summary>
        private bool? isTCDB;

        /// <summary>
        /// Options for the reason picker. LoadListReason appends to this list without clearing it
        /// first.
        /// </summary>
        private List<ComboboxRequest> listReason = new List<ComboboxRequest>();
        private List<CameraLookUpVehicleModel> selectedVehicle = new List<CameraLookUpVehicleModel>();

        private string selectedReasonName = string.Empty;
        private string listVehicleNameSelected = string.Empty;
        /// <summary>
        /// Starts as true. OnNavigatedTo sets it to false only when IsHideAllVehicle arrives as
        /// true.
        /// </summary>
        private bool isHideOnline = true;



        public VehicleHideAddViewModel(INavigationService navigationService, IVehicleHideService vehicleHideService) : base(navigationService)
        {
            _vehicleHideService = vehicleHideService;

            // The filter view model subscribes to the same event, so UpdateCombobox reacts only to
            // ReasonHideVehicle picks. The subscription is removed again in OnDestroy.
            EventAggregator.GetEvent<SelectComboboxEvent>().Subscribe(UpdateCombobox);

            SelectReasonCommand = new DelegateCommand(SelectReason);
            SaveCommand = new DelegateCommand(Save);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            LoadListReason();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            EventAggregator.GetEvent<SelectComboboxEvent>().Unsubscribe(UpdateCombobox);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.TryGetValue("ListVehicleSelected", out List<CameraLookUpVehicleModel> res))
            {
                selectedVehicle = res;


                // Shows the vehicles by PrivateCode joined with a comma and a space; for example,
                // codes A1 and B2 give "A1, B2".
                ListVehicleNameSelected = string.Join(", ", res.Select(s => s.PrivateCode));
            }

            // A true IsHideAllVehicle turns off online-only hiding and turns on hide-all. A false
            // or missing value keeps the defaults: online on, all off.
            if (parameters.TryGetValue("IsHideAllVehicle", out bool isHideOnlineVehicle) && isHideOnlineVehicle)
            {
                IsHideOnline = false;
                IsHideAllFeature = true;
            }
            // Presets the page's enableTCDB checkbox from IsBGTForward. This runs only when the
            // parameter is present and the page reference is set.
            if (parameters.TryGetValue("IsBGTForward", out bool isBgtForward) && page != null)
            {
                page.enableTCDB.IsChecked = isBgtForward;
            }
        }

        public DelegateCommand SelectReasonCommand { get; private set; }
        public DelegateCommand SaveCommand { get; private set; }

        public string SelectedReasonName
        {
            get { return selectedReasonName; }
            set { SetProperty(ref selectedReasonName, value); }
        }

        public string Description
        {
            get { return description; }
            set { SetProperty(ref description, value); }
        }

        public string ListVehicleNameSelected
        {
            get { return listVehicleNameSelected; }
            set { SetProperty(ref listVehicleNameSelected, value); }
        }

        public bool IsHideOnline
        {
            get { return isHideOnline; }
            set { SetProperty(ref isHideOnline, value); }
        }

        public bool IsHideAllFeature
        {
            get { return isHideAllFeature; }
            set { SetProperty(ref isHideAllFeature, value); }
        }

        public bool? IsTCDB
        {
            get { return isTCDB; }
            set { SetProperty(ref isTCDB, value); }
        }

        public override void UpdateCombobox(ComboboxResponse param)
        {
            if (param.ComboboxType == ComboboxType.ReasonHideVehicle)
            {
                // The boxed key is converted through its string form; for example, key 3 gives
                // reasonId 3.
                reasonId = Convert.ToInt32(param.Key.ToString());

                SelectedReasonName = param.Value;
            }
        }

        void LoadListReason()
        {
            // The fetch runs on a background task, and the completion callback fills listReason. A
            // null or empty result leaves the list unchanged.
            RunOnBackground(async () =>
            {
                return await _vehicleHideService.GetListErrorType();
            }, (res) =>
            {
                if (res != null && res.Any())
                {
                    foreach (var item in res)
                    {
                        listReason.Add(new ComboboxRequest
                        {
                            Key = item.Id,
                            Value = item.Name
                        });
                    }
                }
            });
        }

        private void SelectReason()
        {
            SafeExecute(async () =>
            {
                // Starts a background load when the list is empty. The picker opens only if
                // listReason already holds entries at the check that follows.
                if (!listReason.Any())
                {
                    LoadListReason();
                }

                if (listReason.Any())
                {
                    await NavigationService.NavigateAsync("BaseNavigationPage/ComboboxPage", new NavigationParameters
                {
                    { "dataCombobox", listReason },
                    {"ComboboxType", ComboboxType.ReasonHideVehicle },
                    {"Title", "Chọn nguyên nhân" }
                }, useModalNavigation: true, animated: true);
                }
            });
        }
        private void Save()
        {
            SafeExecute(async () =>
            {
                // The checks run in this order: permission, reason, transfer choice. The first
                // failure shows its message and returns before any dialog or network call.
                if (!CheckPermision((int)EN_Permission.VehicleHide))
                {
                    DisplayMessage.ShowMessageError(MobileResource.Common_Message_NotPermission);
                    return;
                }
                if (string.IsNullOrWhiteSpace(SelectedReasonName))
                {
                    DisplayMessage.ShowMessageError("Nguyên nhân không được để trống");
                    return;
                }
                if (IsTCDB == null)
                {
                    DisplayMessage.ShowMessageError("Bạn phải chọn ẩn/hiện tích truyền");
                    return;
                }
                // The confirmation text depends on whether IsTCDB is true. Cancelling ends Save
                // with nothing sent.
                var checkConfirm = await PageDialog.DisplayAlertAsync("Thông báo", IsTCDB == true ? "Bạn có chắc chắn muốn ẩn phương tiện không?" : "Bạn có chắc chắn muốn ẩn phương tiện và bỏ truyền TCĐB không?", "Đồng ý", "Hủy");
                if (checkConfirm)
                {
                    // The HUDService scope covers the request, the cache update and the navigation
                    // back. It is disposed when the block ends, including when an await throws.
                    using (new HUDService())
                    {
                        // Every selected vehicle gets the same flags, and each VehicleId is
                        // converted to int for Pk_VehicleID. IsTCDB.Value cannot be null here
                        // because null was rejected above.
                        var request = new SendVehicleHideRequest
                        {
                            CompanyID = CurrentComanyID,
                            Note = Description,
                            Reason = reasonId,
                            UpdatedByUser = UserInfo.UserId,
                            VehicleFlagRequest = selectedVehicle.Select(s => new UpdateVehicleFlagRequest
                            {
                                IsBGTForward = IsTCDB.Value,
                                IsHiddenAll = IsHideAllFeature,
                                IsHiddenOnline = IsHideOnline,
                                Pk_VehicleID = Convert.ToInt32(s.VehicleId)
                            }).ToList()
                        };
                        var res = await _vehicleHideService.SendHideVehicle(request);
                        if (res)
                        {
                            DisplayMessage.ShowMessageSuccess("Ẩn phương tiện thành công");
                            // Updates matching entries of StaticSettings.ListVehicleOnline in
                            // place so the cache matches what was sent. Vehicles missing from that
                            // cache are skipped.
                            foreach (var row in selectedVehicle)
                            {
                                var vehicleOnline = StaticSettings.ListVehicleOnline.FirstOrDefault(s => s.VehicleId == row.VehicleId);
                                if (vehicleOnline != null)
                                {
                                    vehicleOnline.SetHiddenAllFeature(IsHideAllFeature);
                                    vehicleOnline.SetHiddenOnlinePage(IsHideOnline);
                                    EventAggregator?.GetEvent<HideVehicleEvent>().Publish(selectedVehicle.Select(s => s.VehicleId).ToList());
                                }
                            }
                            // Returns to the root page with IsRefreshList set to true.
                            await NavigationService.GoBackToRootAsync(new NavigationParameters
                            {
                                { "IsRefreshList", true }
                            });
                        }
                        else
                        {
                            DisplayMessage.ShowMessageError("Có lỗi xảy ra, ẩn phương tiện thất bại");
                        }
                    }
                }
            });
        }
    }
}
