/*
 * View model for a page where the user picks the hours of the day (0 to 23) on which an alert
 * configuration applies. When the page is navigated to with an AlertUserConfigurationsRequest, it
 * builds 24 hour entries and marks the ones listed in the request's comma-separated ReceiveTimes.
 * SelectedTimeList holds the selection, and its change handler keeps IsAllTimeSelected in step.
 * Going back or sending writes the selection back into ReceiveTimes as sorted two-digit hours.
 * Sending first compares the request with the user's existing configurations and submits it only
 * when no vehicle, alert type and hour combination overlaps; otherwise it fills DuplicatedList
 * with error rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Entities.RequestEntity.Alert;
using BriviRel.Service;
using Prism.Commands;
using Prism.Common;
using Prism.Navigation;
using Syncfusion.Data.Extensions;
using Xamarin.Forms;

namespace BriviRel.Core.ViewModels
{
    public class AlertTimeSettingPageViewModel : ViewModelBase
    {
        readonly IAlertService _alertService;

        /// <summary>
        /// Danh sách khung giờ đã chọn
        /// </summary>
        private ObservableCollection<object> _selectedTimeList = new ObservableCollection<object>();
        /// <summary>
        /// Items are expected to be AlertTimeConfigRespone entries taken from ListTime, because
        /// GoBack and SendConfig cast each item back to read its TimeId. The constructor subscribes
        /// only to the collection that exists at that moment, so a collection assigned later
        /// through this setter is not subscribed.
        /// </summary>
        public ObservableCollection<object> SelectedTimeList
        {
            get { return _selectedTimeList; }
            set { SetProperty(ref _selectedTimeList, value); }
        }

        /// <summary>
        /// Danh sách xe cảnh báo vi phạm
        /// </summary>
        private ObservableCollection<AlertConfigErrorModel> _duplicatedList = new ObservableCollection<AlertConfigErrorModel>();

        /// <summary>
        /// Filled by CheckDuplicateAlert with one row per conflicting combination plus a closing
        /// row. An empty list after the check is the condition for SendConfig to submit.
        /// </summary>
        public ObservableCollection<AlertConfigErrorModel> DuplicatedList
        {
            get { return _duplicatedList; }
            set { SetProperty(ref _duplicatedList, value); }
        }

        /// <summary>
        /// Khung giờ cho phép nhận cảnh báo từ 00->23
        /// </summary>
        private ObservableCollection<AlertTimeConfigRespone> _listTime = new ObservableCollection<AlertTimeConfigRespone>();

        /// <summary>
        /// Rebuilt by GetTime on each arrival that carries a request. Its count of 24 is the target
        /// the change handler compares against to decide "all selected".
        /// </summary>
        public ObservableCollection<AlertTimeConfigRespone> ListTime
        {
            get { return this._listTime; }
            set
            {
                SetProperty(ref this._listTime, value);
            }
        }

        /// <summary>
        /// Button Chọn tất cả khung giờ
        /// </summary>
        private bool isAllTimeSelected;
        /// <summary>
        /// Toggled by SelectedAllTimeCommand and recomputed from the counts in the change handler
        /// and in GetSelectedTime.
        /// </summary>
        public bool IsAllTimeSelected
        {
            get { return isAllTimeSelected; }
            set
            {
                SetProperty(ref isAllTimeSelected, value);
            }
        }
        public ICommand SelectedAllTimeCommand { get; private set; }

        /// <summary>
        /// Quay lại trang cấu hình cảnh báo
        /// </summary>
        public ICommand GoBackToSelectVehicleCommand { get; private set; }

        /// <summary>
        /// Gửi cấu hình cảnh báo
        /// </summary>
        public ICommand SendConfigCommand { get; private set; }

        /// <summary>
        /// Shared with the neighbouring pages through the "AlertConfigRequest" navigation key. This
        /// page only rewrites its ReceiveTimes and, before sending, its user and company ids.
        /// </summary>
        public AlertUserConfigurationsRequest AlertConfigRequest { get; set; }

        public AlertTimeSettingPageViewModel(INavigationService navigationService, IAlertService alertService) :
            base(navigationService)
        {
            _alertService = alertService;
            SelectedAllTimeCommand = new DelegateCommand(SelectedAllTime);
            SendConfigCommand = new DelegateCommand(SendConfig);
            GoBackToSelectVehicleCommand = new DelegateCommand(GoBack);
            // Every add, remove or clear on the selection re-evaluates IsAllTimeSelected.
            SelectedTimeList.CollectionChanged += SelectedTimeList_CollectionChanged;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            // The request is added only when the key is absent, so a value already supplied by the
            // caller, such as the one GoBack passes, is kept.
            if (!parameters.ContainsKey("AlertConfigRequest"))
            {
                parameters.Add("AlertConfigRequest", AlertConfigRequest);
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Without the parameter, ListTime and the selection are left as they were.
            if (parameters.TryGetValue<AlertUserConfigurationsRequest>("AlertConfigRequest", out AlertUserConfigurationsRequest request))
            {
                AlertConfigRequest = request;
                var receiveTime = request.ReceiveTimes;
                // GetTime must run first, because GetSelectedTime matches saved hours against the
                // ListTime entries by TimeId.
                GetTime();
                GetSelectedTime(receiveTime);
            }
        }

        /// <summary>
        /// Danh sách khung giờ đã chọn 
        /// change
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectedTimeList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // For example, with 24 hours listed, adding the 24th hour gives 24 == 24 and sets
            // true; removing any one gives 23 and sets false. This also runs on each Add made by
            // GetSelectedTime and SelectedAllTime.
            if (SelectedTimeList.Count == ListTime.Count)
            {
                IsAllTimeSelected = true;
            }
            else
            {
                IsAllTimeSelected = false;
            }
        }

        /// <summary>
        /// Đánh dấu các khung giờ đã chọn trong cấu hình cảnh báo
        /// </summary>
        /// <param name="selectedTime"></param>
        private void GetSelectedTime(string selectedTime)
        {
            if (AlertConfigRequest != null)
            {
                if (!string.IsNullOrEmpty(selectedTime))
                {
                    // Splits the request's ReceiveTimes, which is the same string OnNavigatedTo
                    // passed in. For example, "07,08,22" becomes [7, 8, 22] and selects three
                    // entries. Convert.ToInt32 throws on a piece that is not a number.
                    var selectedTimes = AlertConfigRequest.ReceiveTimes.Split(',').Select(str => Convert.ToInt32(str)).ToList();
                    var selectedTimeResponse = ListTime.Where(obj => selectedTimes.Contains(obj.TimeId)).ToList();
                    foreach (var time in selectedTimeResponse)
                    {
                        SelectedTimeList.Add(time);
                    }
                    IsAllTimeSelected = (SelectedTimeList.Count == ListTime.Count);
                }
                else
                {
                    IsAllTimeSelected = false;
                }

            }
        }

        private void GoBack()
        {
            if (AlertConfigRequest != null)
            {
                // Sorts by TimeId and formats each hour with two digits. A selection made in the
                // order 22 then 7 becomes "07,22", the same format GetSelectedTime parses.
                AlertConfigRequest.ReceiveTimes = string.Join(",", SelectedTimeList.OrderBy(item => (item as AlertTimeConfigRespone).TimeId).Select(time => (time as AlertTimeConfigRespone).TimeId.ToString("00")).ToList());
            }
            TryExecute(async () =>
            {
                await NavigationService.GoBackAsync(new NavigationParameters { { "AlertConfigRequest", AlertConfigRequest } });
            });
        }

        /// <summary>
        /// Gửi cảnh báo
        /// </summary>
        private void SendConfig()
        {
            SafeExecute(async () =>
            {
                // Nothing further happens unless the user confirms the dialog.
                var isCheck = await PageDialog.DisplayAlertAsync(MobileResource.AlertConfig_Label_Alter, MobileResource.AlertConfig_Label_Warning_Time, MobileResource.Common_Button_Yes, MobileResource.Common_Button_Cancel);
                if (isCheck)
                {
                    if (AlertConfigRequest != null)
                    {
                        // Serialises the hours the same way as GoBack, so the duplicate check and
                        // the request sent to the server see the current selection.
                        AlertConfigRequest.ReceiveTimes = string.Join(",", SelectedTimeList.OrderBy(item => (item as AlertTimeConfigRespone).TimeId).Select(time => (time as AlertTimeConfigRespone).TimeId.ToString("00")).ToList());
                    }
                    // The progress overlay covers the duplicate check. The finally block dismisses
                    // it even if the service calls throw.
                    Xamarin.Forms.DependencyService.Get<IHUDProvider>().DisplayProgress("");
                    try
                    {
                        await CheckDuplicateAlert(AlertConfigRequest.Id, AlertConfigRequest.VehicleIDs, AlertConfigRequest.AlertTypeIDs, AlertConfigRequest.ReceiveTimes);
                    }
                    finally
                    {
                        Xamarin.Forms.DependencyService.Get<IHUDProvider>().Dismiss();
                    }
                    // When conflicts were found, nothing is sent and the page keeps the rows in
                    // DuplicatedList.
                    if (DuplicatedList.Count == 0)
                    {
                        NavigationParameters param = new NavigationParameters();
                        // The request is stamped with the signed-in user's id and company id just
                        // before submission.
                        AlertConfigRequest.FK_UserID = this.UserInfo.UserId;
                        AlertConfigRequest.FK_CompanyID = this.UserInfo.CompanyId;
                        var result = await _alertService.SendAlertUserConfig(AlertConfigRequest);
                        if (result != null)
                        {
                            // On success, the server's message goes back to the root page under
                            // "AlertConfigRequestResult". On failure, an info message is shown for
                            // 5000 ms. A null result shows nothing.
                            if (result.Data.IsSuccess)
                            {
                                param.Add("AlertConfigRequestResult", result.Data.Message);
                                await NavigationService.GoBackToRootAsync(param);
                            }
                            else
                            {
                                DisplayMessage.ShowMessageInfo(MobileResource.AlertListing_Message_ServerError, 5000);
                            }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Loads every configuration of the current user and the alert types of the current
        /// company, then tests each vehicle × alert type × hour combination. For example, vehicles
        /// "5,9", alert "3" and hours "07,08" give four checks.
        /// </summary>
        private async Task CheckDuplicateAlert(int id, string vehicleIDs, string alertIDs, string timeList)
        {
            DuplicatedList.Clear();
            var rowError = MobileResource.AlertConfig_Label_Error_Alert_Exist_Vehicle;
            var rowReselect = MobileResource.AlertConfig_Label_Error_Alert_Reselect;
            List<AlertUserConfigurationsRespone> listAlertCurrent = await _alertService.GetAllAlertUserConfigurations(UserInfo.UserId);
            List<AlertTypeModel> listAlert = await _alertService.GetAlertTypeAsync(CurrentComanyID);
            foreach (var vehicleID in vehicleIDs.Split(','))
            {
                foreach (var alertID in alertIDs.Split(','))
                {
                    foreach (var time in timeList.Split(','))
                    {
                        // An existing configuration conflicts when its split AlertTypeIDs and
                        // VehicleIDs lists contain the ids and its ReceiveTimes string contains
                        // the hour text. The Id comparison stops the configuration being edited
                        // from conflicting with itself.
                        var checkDupliacteAlert = listAlertCurrent.Any(config => config.AlertTypeIDs.Split(',').Contains(alertID) && config.VehicleIDs.Split(',').Contains(vehicleID) && config.ReceiveTimes.Contains(time) && config.Id != id);
                        if (checkDupliacteAlert)
                        {
                            // The plate comes from the online vehicle list and is null when the
                            // vehicle is not in it.
                            var vehicleName = StaticSettings.ListVehicleOnline.Where(vehicle => vehicle.VehicleId == Convert.ToInt64(vehicleID)).Select(vehicle => vehicle.VehiclePlate).FirstOrDefault();
                            var alertName = listAlert.Where(alert => alert.Id == Convert.ToInt32(alertID)).FirstOrDefault().Name;
                            // The row text fills rowError with the plate, the alert name and the
                            // hour suffixed with "H", such as "07H".
                            DuplicatedList.Add(new AlertConfigErrorModel()
                            {
                                ErrorDetail = $"{string.Format(rowError, vehicleName, alertName, time + "H")}",
                                IsLastRow = false
                            });
                        }
                    }
                }
            }
            // The reselect row is appended only after at least one conflict, so a non-empty list
            // always ends with a row whose IsLastRow is true.
            if (DuplicatedList.Count > 0)
            {
                DuplicatedList.Add(new AlertConfigErrorModel()
                {
                    ErrorDetail = $"{rowReselect}",
                    IsLastRow = true
                });
            }
        }

        /// <summary>
        /// The flag is flipped first. Clear and each Add then fire the change handler, which leaves
        /// it true after filling all 24 entries and false after clearing.
        /// </summary>
        private void SelectedAllTime()
        {
            IsAllTimeSelected = !IsAllTimeSelected;
            if (IsAllTimeSelected)
            {
                SelectedTimeList.Clear();
                ListTime.ForEach(s => SelectedTimeList.Add(s));
            }
            else
            {
                SelectedTimeList.Clear();
            }
        }

        private void GetTime()
        {
            // A fresh collection replaces the old one, so entries from an earlier visit are
            // discarded.
            ListTime = new ObservableCollection<AlertTimeConfigRespone>();
            for (int i = 0; i < 24; i++)
            {
                ListTime.Add(new AlertTimeConfigRespone()
                {
                    TimeId = i,
                    TimeName = ConvertLengTime(i.ToString(), 0),
                    TimeNameBox = ConvertLengTime(i.ToString(), 1),
                    IsSelected = false
                });
            }
        }

        /// <summary>
        /// A type of 0 gives a zero-padded "HH:00" label, and any other value gives an unpadded
        /// "nH" label. For example, 5 gives "05:00" or "5H", and 14 gives "14:00" or "14H".
        /// </summary>
        private string ConvertLengTime(string number, int type)
        {
            if (number.Length == 1)
            {
                number = type == 0 ? "0" + number + ":00" : number + "H";
            }
            else { number = type == 0 ? number + ":00" : number + "H"; }
            return number;
        }
    }

    /// <summary>
    /// One row of DuplicatedList. IsLastRow is true only on the closing "reselect" row, which
    /// separates it from the per-conflict rows.
    /// </summary>
    public class AlertConfigErrorModel : BaseModel
    {
        private string _errorDetail;

        public string ErrorDetail
        {
            get { return _errorDetail; }
            set { SetProperty(ref _errorDetail, value); }
        }

        private bool _isLastRow;

        public bool IsLastRow
        {
            get { return _isLastRow; }
            set { SetProperty(ref _isLastRow, value); }
        }

    }
}
