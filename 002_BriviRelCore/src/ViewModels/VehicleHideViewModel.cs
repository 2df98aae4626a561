/*
 * Lists the cached online vehicles whose flags mark them as hidden everywhere or hidden on the
 * online page, and lets the user filter, export, unhide or edit them. SearchVehicleHide builds the
 * rows from StaticSettings.ListVehicleOnline and asks the transport-type service for each
 * vehicle's forwarding status. It then filters the rows by an optional vehicle id and by the
 * hide-status, transfer-status and group fields. OnNavigatedTo sets those filter fields and
 * _vehicleId when the user comes back to this page; GotoFilterPage sends the current filters out
 * as a tuple, and the filter page sends them back under the same key. Unhiding sends a flag update
 * to the hide service and, on success, updates the shown list and the cached vehicle and publishes
 * HideVehicleEvent.
 */
using BriviRel.Core.Controls;
using BriviRel.Core.Events;
using BriviRel.Core.Extensions;
using BriviRel.Core.Helpers;
using BriviRel.Core.Resources;
using BriviRel.Core.Views;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Entities.RequestEntity;
using BriviRel.Service;
using BriviRel.Service.Utilities;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.Data.Extensions;
using Syncfusion.XlsIO;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BriviRel.Core.ViewModels
{
    public class VehicleHideViewModel : ViewModelBase
    {
        private readonly IVehicleHideService _vehicleHideService;
        private readonly IMapper _mapper;
        private readonly IVehicleTransportTypeService _vehicleTransportTypeService;
        private readonly IUserService _userService;

        /// <summary>
        /// Vehicle id the list is narrowed to; 0 means no single-vehicle filter. The "Vehicle"
        /// navigation parameter sets it, and "IsRefreshList" or "ResetFilter" clear it back to 0.
        /// </summary>
        private long _vehicleId = 0;
        private string _selectedVehicle;
        private bool _isShowWarningDebt = false;

        /// <summary>
        /// The search switches match only the two named values of each enum, so the default value
        /// and any other value let every row through that condition.
        /// </summary>
        private VehicleHideStatus filterHideStatus;
        private VehicleTransferStatus filterTransferStatus;
        private long selectedVehicleID;
        /// <summary>
        /// Forwarding status from the last search, kept so SendRemoveHide can check whether a
        /// vehicle is not forwarding without sending another request.
        /// </summary>
        private List<VehicleBGTForwardStatusResponse> listBgtStatus = new List<VehicleBGTForwardStatusResponse>();
        private ObservableCollection<VehicleHideModel> _listVehicleHide = new ObservableCollection<VehicleHideModel>();
        /// <summary>
        /// Starts from the locally stored setting, so the toggle opens with the user's saved
        /// choice; OnPropertyChanged writes any change back.
        /// </summary>
        private bool _isHideNotificationDebtVehicle = MobileUserSettingHelper.DisableFeeBAPNotifyForHiddenVehicles;
        /// <summary>
        /// Group ids a row must share at least one of; an empty list means the group filter passes
        /// every row.
        /// </summary>
        private List<int> filterVehicleGroup = new List<int>();

        public VehicleHideViewModel(INavigationService navigationService,
            IVehicleHideService vehicleHideService, IMapper mapper, 
            IVehicleTransportTypeService vehicleTransportTypeService,
            IUserService userService) : base(navigationService)
        {
            _vehicleHideService = vehicleHideService;
            _mapper = mapper;

            // Repeats the search with the current _vehicleId, so a selected vehicle stays applied.
            SearchVehicleHideCommand = new DelegateCommand(() => { SearchVehicleHide(_vehicleId); });
            GotoFilterPageCommand = new DelegateCommand(GotoFilterPage);
            ExportToExcelCommand = new DelegateCommand(ExportToExcel);
            GotoHideHistoryCommand = new DelegateCommand<object>(GotoHideHistory);

            AddVehicleHideCommand = new DelegateCommand(AddVehicleHide);
            SelectVehicleNoHideCommand = new DelegateCommand(SelectVehicleNoHide);
            SendRemoveHideCommand = new DelegateCommand<object>(SendRemoveHide);
            GotoEditHideStatusCommand = new DelegateCommand<object>(GotoEditHideStatus);

            _vehicleTransportTypeService = vehicleTransportTypeService;
            _userService = userService;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // The first load passes no vehicle id, so every hidden vehicle that matches the
            // current filters is shown.
            SearchVehicleHide();
            EventAggregator.GetEvent<UserBehaviorEvent>().Publish(new UserBehaviorModel
            {
                Page = MenuKeyEnums.HIDE_VEHICLE_VIEW,
                ActionType = UserActionType.VIEW
            });
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);
            // Only the notification toggle starts a save; every other property change just goes to
            // the base class.
            if (args.PropertyName == nameof(IsHideNotificationDebtVehicle))
            {
                TryExecute(async () =>
                {
                    await _userService.SetUserSettings(new UserSettingsRequest
                    {
                        UserID = UserInfo.UserId,
                        ListUserSettings = new List<MobileUserSetting>
                {
                    new MobileUserSetting
                        {
                            Name = MobileUserConfigurationNames.DisableFeeBAPNotifyForHiddenVehicles.ToString(),
                            Value = IsHideNotificationDebtVehicle.ToString(),
                            Description = "Không hiện thông báo các xe đang ẩn đang đến hạn phí"
                        }
                },
                        ExecutedByUser = UserInfo.UserId
                    }
                    );
                    // Runs after the server call completes, so the local setting is written only
                    // when SetUserSettings did not throw.
                    MobileUserSettingHelper.Set(MobileUserConfigurationNames.DisableFeeBAPNotifyForHiddenVehicles,
                        IsHideNotificationDebtVehicle);
                });
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The filter page returns the same named tuple it received from GotoFilterPage. The
            // search keeps the current _vehicleId, so a selected vehicle stays applied.
            if (parameters.TryGetValue("FilterParams",
                out (List<int> VehicleGroup, VehicleHideStatus HideStatus, VehicleTransferStatus TransferStatus) values))
            {
                filterVehicleGroup = values.VehicleGroup;
                filterHideStatus = values.HideStatus;
                filterTransferStatus = values.TransferStatus;
                SearchVehicleHide(_vehicleId);
            }
            // The checks run one after another, so several parameters in one navigation can each
            // start a search. This one clears the vehicle selection but keeps the group and status
            // filters.
            if (parameters.TryGetValue("IsRefreshList", out bool value) && value)
            {
                _vehicleId = 0;
                SelectedVehicle = null;
                SearchVehicleHide();
            }
            // A vehicle picked in the lookup narrows the list to that vehicle, and its private
            // code is shown as the selection.
            if (parameters.TryGetValue("Vehicle", out Vehicle vehicle))
            {
                _vehicleId = vehicle.VehicleId;
                SelectedVehicle = vehicle.PrivateCode;
                SearchVehicleHide(vehicle.VehicleId);
            }
            // Clears only the vehicle selection, the same as IsRefreshList; the group, hide-status
            // and transfer-status filters keep their values.
            if (parameters.TryGetValue("ResetFilter", out bool _isReset) && _isReset)
            {
                _vehicleId = 0;
                SelectedVehicle = null;
                SearchVehicleHide();
            }
        }

        /// <summary>
        /// Private code shown for the chosen vehicle; it is set to null whenever the vehicle
        /// selection is cleared.
        /// </summary>
        public string SelectedVehicle
        {
            get => _selectedVehicle;
            set
            {
                SetProperty(ref _selectedVehicle, value);
            }
        }

        public ObservableCollection<VehicleHideModel> ListVehicleHide
        {
            get => _listVehicleHide;
            set { SetProperty(ref _listVehicleHide, value); }
        }

        /// <summary>
        /// Recomputed on every search from all hidden vehicles, whatever the filters are.
        /// </summary>
        public bool IsShowWarningDebt
        {
            get => _isShowWarningDebt;
            set { SetProperty(ref _isShowWarningDebt, value); }
        }

        public bool IsHideNotificationDebtVehicle
        {
            get => _isHideNotificationDebtVehicle;
            set { SetProperty(ref _isHideNotificationDebtVehicle, value); }
        }

        public DelegateCommand SearchVehicleHideCommand { get; private set; }
        public DelegateCommand GotoFilterPageCommand { get; private set; }
        public DelegateCommand ExportToExcelCommand { get; private set; }
        public DelegateCommand AddVehicleHideCommand { get; private set; }
        public DelegateCommand SelectVehicleNoHideCommand { get; private set; }
        public DelegateCommand<object> GotoHideHistoryCommand { get; private set; }
        public DelegateCommand<object> GotoEditHideStatusCommand { get; private set; }
        public DelegateCommand<object> SendRemoveHideCommand { get; private set; }
        
        /// <summary>
        /// A vehicleID of 0 or less shows every matching row, and a positive id keeps only that
        /// vehicle. Rows are rebuilt from the cached online vehicles on each call, so flag changes
        /// made to that cache show up on the next search.
        /// </summary>
        private void SearchVehicleHide(long vehicleID = 0)
        {
            RunOnBackground(async () =>
            {
                // Rows whose MessageId is in this set are drawn in DangerousColor and turn on
                // IsShowWarningDebt.
                int[] listMessageIDRed = new int[] { 1, 2, 3, 128 };

                var listData = new List<VehicleHideModel>();
                var listHide = StaticSettings.ListVehicleOnline
                    .Where(x => x.Flags.IsHiddenAllFeature() || x.Flags.IsHiddenOnlinePage()).ToList();

                // Checked against every hidden vehicle before any filter runs, so the warning can
                // show even when the filtered list is empty.
                IsShowWarningDebt = listHide.Any(v => listMessageIDRed.Contains(v.MessageId));

                foreach (var item in listHide)
                {
                    // A null MaturityDate becomes the default value. GroupIDs such as "5,,7" give
                    // [5, 7] because empty entries are dropped, and a non-numeric entry makes
                    // Convert.ToInt32 throw. IsBGTForward starts as true, and the status lookup
                    // below may overwrite it.
                    listData.Add(new VehicleHideModel
                    {
                        VehicleID = item.VehicleId,
                        PrivateCode = item.PrivateCode,
                        VehiclePlate = item.VehiclePlate,
                        MCExpried = item.MaturityDate ?? default,
                        GroupIDs = item.GroupIDs.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries).Select(s => Convert.ToInt32(s)).ToList(),
                        HiddenFlagsName = item.Flags.GetHiddenFlagsName(),
                        IsBGTForward = true,
                        Color = listMessageIDRed.Contains(item.MessageId) ? (Color)Application.Current.Resources["DangerousColor"] : (Color)Application.Current.Resources["TextPrimaryColor"],
                    });
                }

                // The request covers every cached online vehicle, not only the hidden ones, so
                // listBgtStatus also holds entries for visible vehicles.
                var request = new VehicleBGTForwardStatusRequest
                {
                    VehicleIDs = StaticSettings.ListVehicleOnline.Select(s => s.VehicleId).ToList()
                };
                var response = await _vehicleTransportTypeService.GetListBGTForwardStatus(request);
                // A null response is replaced with an empty list, so SendRemoveHide can query
                // listBgtStatus without a null check.
                listBgtStatus = response ?? new List<VehicleBGTForwardStatusResponse>();
                if (listBgtStatus != null && listBgtStatus.Any())
                {
                    foreach (var item in listData)
                    {
                        // Vehicles with no entry in the response keep IsBGTForward true, so they
                        // count as forwarding.
                        var temp = listBgtStatus.FirstOrDefault(s => s.VehicleID == item.VehicleID);
                        if (temp is not null)
                        {
                            item.IsBGTForward = temp.IsBGTForward;
                        }
                    }
                }
                return listData;
            },
            (result) =>
            {
                // A row must pass all four conditions, and the hide status is matched by comparing
                // the row's label with the resource strings. Example: vehicleID 0, OnlyHideOnline,
                // NotTransfering and group filter [3] keep a row with the hide-online label,
                // IsBGTForward false and GroupIDs [1, 3]. The same row with IsBGTForward true is
                // dropped.
                var lstRows = result.Where(row =>
                    (vehicleID > 0 ? row.VehicleID == vehicleID : true) &&
                filterHideStatus switch
                {
                    VehicleHideStatus.OnlyHideOnline => row.HiddenFlagsName == MobileResource.HideVehicle_Label_HideOnline,
                    VehicleHideStatus.HideAllFeature => row.HiddenFlagsName == MobileResource.HideVehicle_Label_HideAllFeature,
                    _ => true,
                }
                    &&
                filterTransferStatus switch
                {
                    VehicleTransferStatus.NotTransfering => row.IsBGTForward == false,
                    VehicleTransferStatus.Transfering => row.IsBGTForward == true,
                    _ => true,
                }
                    &&
                    (filterVehicleGroup.Any() ? row.GroupIDs.Any(s => filterVehicleGroup.Any(f => f == s)) : true)
                ).ToList();

                // The collection is replaced rather than edited, so bound views get a new
                // ListVehicleHide.
                ListVehicleHide = lstRows.ToObservableCollection();
            });
        }

        /// <summary>
        /// Opens the vehicle lookup in non-hidden mode, passing the selected groups and a list of
        /// vehicles to choose from.
        /// </summary>
        private void SelectVehicleNoHide()
        {
            SafeExecute(async () =>
            {
                var vehicleStatus = new List<VehicleOnline>();
                // When a status, status list or group filter is active, the base class's
                // ListVehicleStatus is passed on as it is. Otherwise the cached online list is
                // used without the three message types below, and an empty list is sent if that
                // cache is null or empty.
                if (VehicleStatusSelected != VehicleStatusGroup.All || (ListVehicleStatus != null && ListVehicleStatus.Count > 0) || VehicleGroups?.Length > 0)
                {
                    vehicleStatus = ListVehicleStatus;
                }
                else if (StaticSettings.ListVehicleOnline is { Count: > 0 })
                {
                    vehicleStatus = StaticSettings.ListVehicleOnline.Where(x => x.MessageId != (int)MessageType.Comprehensive && x.MessageId != (int)MessageType.AlarmListener && x.MessageId != (int)MessageType.LogInOut).ToList();
                }
                // The vehicle list goes out under the key nameof(VehicleStatusSelected).
                await NavigationService.NavigateAsync($"{nameof(BaseNavigationPage)}/{nameof(VehicleLookUp)}", new NavigationParameters
                {
                    { nameof(VehicleLookUpType), VehicleLookUpType.NonHidden},
                    { "VehicleGroupsSelected", VehicleGroups },
                    { nameof(VehicleStatusSelected), vehicleStatus },
                    { "IsShowAllVehicle", true },
                }, useModalNavigation: true);
            });
        }

        private void GotoFilterPage()
        {
            SafeExecute(async () =>
            {
                // The tuple's element order and types must match the pattern OnNavigatedTo reads
                // back under "FilterParams".
                await NavigationService.NavigateAsync($"{nameof(NavigationPage)}/{nameof(VehicleHideFilterPage)}", new NavigationParameters
                {
                    {
                        "FilterParams", (filterVehicleGroup, filterHideStatus, filterTransferStatus)
                    }
                }, useModalNavigation: true);
            });
        }

        private void GotoHideHistory(object obj)
        {
            SafeExecute(async () =>
            {
                // Any command parameter that is not a row model is ignored.
                if (obj is VehicleHideModel row)
                {
                    await NavigationService.NavigateAsync($"{nameof(NavigationPage)}/{nameof(VehicleHideHistoryPage)}", new NavigationParameters
                    {
                        { "VehicleID", row.VehicleID }
                    }, useModalNavigation: true);
                }
            });
        }

        /// <summary>
        /// Exports what is currently shown, that is the filtered ListVehicleHide, not every hidden
        /// vehicle.
        /// </summary>
        private void ExportToExcel()
        {
            SafeExecute(() =>
            {
                FillDataToExcell(ListVehicleHide);
            });
        }

        /// <summary>
        /// Builds a one-sheet workbook in memory and hands the stream to the platform's
        /// ISaveAndView service. Returns true when that completes, or false after it logs an
        /// exception.
        /// </summary>
        private bool FillDataToExcell(IList<VehicleHideModel> data)
        {
            try
            {

                using (ExcelEngine excelEngine = new ExcelEngine())
                {
                    excelEngine.Excel.DefaultVersion = ExcelVersion.Excel2013;
                    //Initialize worksheet

                    IWorkbook workbook = excelEngine.Excel.Workbooks.Create(1);
                    #region TAB 1
                    IWorksheet worksheet = workbook.Worksheets[0];
                    // Writes the headers and rows, then autofit sizes the columns to the filled
                    // range.
                    FillDataToExcel(data, ref worksheet);
                    worksheet.UsedRange.AutofitColumns();

                    #endregion

                    workbook.Version = ExcelVersion.Excel2013;
                    var stream = new MemoryStream();
                    workbook.SaveAs(stream);
                    workbook.Close();
                    excelEngine.Dispose();
                    // ReportHelper builds the file name from the title text, and the MIME type
                    // marks the file as Excel.
                    DependencyService.Get<ISaveAndView>().SaveAndView(ReportHelper.GetFileName("Danh sách ẩn hiện xe"), "application/msexcel", stream);
                }
                return true;
            }
            catch (Exception e)
            {
                Logger.WriteError(MethodBase.GetCurrentMethod().Name, e);
            }
            return false;
        }

        /// <summary>
        /// Layout: the title is merged across A1:D1, the headers sit in row 4 and the data starts
        /// at row 5. Example: three rows go to rows 5, 6 and 7 with serials 1, 2 and 3. Exceptions
        /// are logged here, so the caller still saves a partly filled sheet.
        /// </summary>
        private void FillDataToExcel(IList<VehicleHideModel> data, ref IWorksheet worksheet)
        {
            try
            {
                var row = 4;
                var column = 1;
                worksheet.Range[row, column].Text = MobileResource.DetailsReport_Table_Serial;
                column++;
                worksheet.Range[row, column].Text = "Phương tiện";
                column++;
                worksheet.Range[row, column].Text = "Trạng thái";
                column++;
                worksheet.Range[row, column].Text = "Tích truyền";
                // column is 4 at this point, so the bold font and sky-blue fill cover the four
                // header cells.
                worksheet.Range[row, 1, row, column].CellStyle.Font.Bold = true;
                worksheet.Range[row, 1, row, column].CellStyle.ColorIndex = ExcelKnownColors.Sky_blue;
                //Set title
                worksheet.Range[1, 1].Text = "Danh sách ẩn hiện xe";
                worksheet.Range[1, 1].HorizontalAlignment = ExcelHAlign.HAlignCenter;
                worksheet.Range[1, 1].CellStyle.Font.Bold = true;
                worksheet.Range[1, 1].CellStyle.Font.Size = 16;
                // The merge reuses the last header column, so the title spans the table's width.
                worksheet.Range[1, 1, 1, column].Merge();
                var index = 1;
                for (int i = 0, count = data.Count; i < count; ++i)
                {
                    row++;
                    column = 1;
                    worksheet.Range[row, column].Text = index.ToString();
                    column++;
                    worksheet.Range[row, column].Text = data[i].PrivateCode;
                    column++;
                    worksheet.Range[row, column].Text = data[i].HiddenFlagsName;
                    column++;
                    // A forwarding vehicle is marked with "x" and the other cells stay blank.
                    worksheet.Range[row, column].Text = data[i].IsBGTForward ? "x" : string.Empty;
                    index++;
                }
            }
            catch (Exception e)
            {
                Logger.WriteError(MethodBase.GetCurrentMethod().Name, e);
            }
        }

        private void AddVehicleHide()
        {
            SafeExecute(async () =>
            {
                // Without ADD_HIDE_VEHICLE permission only an error is shown and no navigation
                // happens.
                if (!CheckPermision(MobileActionEnum.ADD_HIDE_VEHICLE))
                {
                    DisplayMessage.ShowMessageError(MobileResource.Common_Message_NotPermission);
                    return;
                }
                await NavigationService.NavigateAsync(nameof(VehicleHideAddVehiclePage), null, useModalNavigation: false);
            });
        }

        /// <summary>
        /// Flow: permission check, a confirmation prompt, an optional second prompt about
        /// forwarding, then a hide-service request that sets both hidden flags to false.
        /// </summary>
        private void SendRemoveHide(object rows)
        {
            SafeExecute(async () =>
            {
                if (!CheckPermision(MobileActionEnum.REMOVE_HIDE_VEHICLE))
                {
                    DisplayMessage.ShowMessageError(MobileResource.Common_Message_NotPermission);
                    return;
                }
                if (rows is VehicleHideModel model)
                {
                    bool confirm = await PageDialog.DisplayAlertAsync("Thông báo", $"Bạn có muốn bỏ ẩn cho phương tiện {model.PrivateCode} ?", "Bỏ ẩn", "Hủy");
                    if (confirm)
                    {
                        // True when the last search's status list has an entry for this vehicle
                        // with IsBGTForward false; a vehicle with no entry skips the second
                        // prompt.
                        var isBGTForward = listBgtStatus.Any(v => v.VehicleID == model.VehicleID && !v.IsBGTForward);
                        bool isContinue = false;
                        if (isBGTForward)
                        {
                            isContinue = await PageDialog.DisplayAlertAsync("Thông báo", "Phương tiện đang không truyền TCĐB. Bạn có muốn tích truyền lại?", "Đồng ý", "Bỏ qua");
                        }
                        bool success = false;
                        // The HUD is shown while the request runs and disposed when it returns.
                        using (new HUDService(""))
                        {
                            success = await _vehicleHideService.SendHideVehicle(new SendVehicleHideRequest
                            {
                                CompanyID = CurrentComanyID,
                                Note = "Thao tác bỏ ẩn từ màn hình danh sách xe đã ẩn",
                                Reason = 100,
                                UpdatedByUser = UserInfo.UserId,
                                VehicleFlagRequest = new List<UpdateVehicleFlagRequest>
                            {
                                new UpdateVehicleFlagRequest
                                {
                                    // Forwarding stays on if the row already showed it, and is
                                    // turned on if the user accepted the second prompt; otherwise
                                    // false is sent. Convert.ToInt32 throws OverflowException for
                                    // an id outside the int range.
                                    IsBGTForward = isContinue || model.IsBGTForward,
                                    IsHiddenAll = false,
                                    IsHiddenOnline = false,
                                    Pk_VehicleID = Convert.ToInt32(model.VehicleID)
                                }
                            }
                            });
                        }
                        if (success)
                        {
                            DisplayMessage.ShowMessageSuccess("Bỏ ẩn phương tiện thành công");
                            // Removes the row from the shown list directly instead of searching
                            // again.
                            ListVehicleHide.Remove(ListVehicleHide.FirstOrDefault(s => s.VehicleID == model.VehicleID));
                            var item = StaticSettings.ListVehicleOnline.FirstOrDefault(s => s.VehicleId == model.VehicleID);
                            if (item is not null)
                            {
                                // Clearing both flags on the cached vehicle keeps the next
                                // SearchVehicleHide from listing it. HideVehicleEvent subscribers
                                // get the vehicle's id.
                                item.SetHiddenAllFeature(false);
                                item.SetHiddenOnlinePage(false);
                                EventAggregator?.GetEvent<HideVehicleEvent>().Publish(new List<long> { item.VehicleId });
                            }
                        }
                        else
                        {
                            DisplayMessage.ShowMessageError("Có lỗi xảy ra, bỏ ẩn phương tiện thất bại");
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Opens the hide edit page with this one vehicle and its current settings already filled
        /// in.
        /// </summary>
        private void GotoEditHideStatus(object row)
        {
            SafeExecute(async () =>
            {
                if (!CheckPermision(MobileActionEnum.UPDATE_HIDE_VEHICLE))
                {
                    DisplayMessage.ShowMessageError(MobileResource.Common_Message_NotPermission);
                    return;
                }
                if (row is VehicleHideModel model)
                {
                    var list = new List<CameraLookUpVehicleModel>
                        {
                        new CameraLookUpVehicleModel
                        {
                            PrivateCode = model.PrivateCode,
                            VehicleId = model.VehicleID,
                            VehiclePlate = model.VehiclePlate
                        }};
                    // "IsHideAllVehicle" is true only when the row's label equals the
                    // hide-all-feature resource string, the same label comparison the search
                    // filter uses.
                    var parameters = new NavigationParameters
                        {
                            { "ListVehicleSelected", list },
                            { "IsHideAllVehicle", model.HiddenFlagsName == MobileResource.HideVehicle_Label_HideAllFeature },
                            { "IsBGTForward", model.IsBGTForward }
                        };
                    await NavigationService.NavigateAsync($"{nameof(VehicleHideAddPage)}", parameters, useModalNavigation: false);
                }
            });
        }
    }
}
