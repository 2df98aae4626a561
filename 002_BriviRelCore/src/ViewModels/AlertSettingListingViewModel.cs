/*
 * Shows the current user's alert configurations as a list that can be filtered by vehicle, alert
 * type and receive hour, and lets the user add, open or delete entries. GetData fetches every
 * configuration from the alert service, fills each item's hour ranges through ProcessListTime and
 * ProcessTime, limits special users to vehicles of the selected company, then filters into the
 * bound collection. The filter pages are opened modally after the static _navigatedTo is set, and
 * OnNavigatedTo reads that value to know which returned parameter to apply. Company change events,
 * add and update results, and deletions keep the list current.
 */
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Entities.RequestEntity.Alert;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.Data.Extensions;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace BriviRel.Core.ViewModels
{
    public class AlertSettingListingViewModel : ViewModelBase
    {

        #region Private Var
        /// <summary>
        /// Bound list that the page displays; GetData rebuilds it from _listUserAlertConfigOrigin
        /// each time the filters are applied.
        /// </summary>
        private ObservableCollection<AlertUserConfigurationsRespone> _listUserAlertConfig = new ObservableCollection<AlertUserConfigurationsRespone>();
        /// <summary>
        /// Fetched list after company scoping but before the three filters; DeleteRow removes from
        /// it too, so a later refilter does not bring a deleted row back.
        /// </summary>
        private List<AlertUserConfigurationsRespone> _listUserAlertConfigOrigin = new List<AlertUserConfigurationsRespone>();
        private bool _isExistData;
        private string _selectedVehicleName;
        private string _selectedAlertTypeName;
        private string _selectedTimeName;
        /// <summary>
        /// Static, so every instance of this view model shares it; it is set just before a page is
        /// opened and read in OnNavigatedTo to decide which returned parameter to look for.
        /// </summary>
        private static AlertNavigatedToEnum _navigatedTo;
        /// <summary>
        /// Empty means no alert type filter; kept as a string because GetData compares it with
        /// comma-split tokens of AlertTypeIDs.
        /// </summary>
        private string _selectedAlertID = string.Empty;
        /// <summary>
        /// Empty means no hour filter; compared with the comma-split tokens of ReceiveTimes.
        /// </summary>
        private string _selectedTimeID = string.Empty;
        /// <summary>
        /// Null means all vehicles; otherwise its VehicleId is matched against each item's
        /// VehicleIDs.
        /// </summary>
        private VehicleObject _selectedVehicle;

        private readonly IAlertService _alertService;
        #endregion

        #region Public Var
        public ObservableCollection<AlertUserConfigurationsRespone> ListUserAlertConfig
        {
            get
            {
                return _listUserAlertConfig;
            }
            set
            {
                SetProperty(ref _listUserAlertConfig, value);
            }
        }

        /// <summary>
        /// True when the filtered list has at least one row; set at the end of GetData and after a
        /// successful delete.
        /// </summary>
        public bool IsExistData
        {
            get
            {
                return _isExistData;
            }
            set
            {
                SetProperty(ref _isExistData, value);
            }
        }

        public string SelectedVehicleName
        {
            get
            {
                return _selectedVehicleName;
            }
            set
            {
                SetProperty(ref _selectedVehicleName, value);
            }
        }

        public string SelectedAlertTypeName
        {
            get
            {
                return _selectedAlertTypeName;
            }
            set
            {
                SetProperty(ref _selectedAlertTypeName, value);
            }
        }

        public string SelectedTimeName
        {
            get
            {
                return _selectedTimeName;
            }
            set
            {
                SetProperty(ref _selectedTimeName, value);
            }
        }
        #endregion

        #region Commands
        public ICommand LoadDataCommand { get; private set; }

        public ICommand OpenFilterAlertTypeCommand { get; private set; }

        public ICommand OpenFilterVehicleCommand { get; private set; }

        public ICommand OpenFilterTimeCommand { get; private set; }

        public DelegateCommand<object> RowTappedViewCommand { get; private set; }

        public DelegateCommand<object> RowTappedDeleteCommand { get; private set; }

        public ICommand AddNewCommand { get; private set; }
        #endregion


        #region Constructors

        public AlertSettingListingViewModel(INavigationService navigationService,
            IAlertService alertService) : base(navigationService)
        {
            _alertService = alertService;

            LoadDataCommand = new DelegateCommand(GetData);

            OpenFilterAlertTypeCommand = new DelegateCommand(GotoFilterAlertType);
            OpenFilterVehicleCommand = new DelegateCommand(GotoFilterVehicle);
            OpenFilterTimeCommand = new DelegateCommand(GotoFilterTime);

            RowTappedViewCommand = new DelegateCommand<object>(ViewRowDetail);
            RowTappedDeleteCommand = new DelegateCommand<object>(DeleteRow);
            AddNewCommand = new DelegateCommand(GotoAddNew);
        }
        #endregion

        #region Override Methods
        public override void Initialize(INavigationParameters parameters)
        {
            // Paired with the Unsubscribe in OnDestroy so a destroyed page stops reloading on
            // company changes.
            EventAggregator.GetEvent<SelectedCompanyEvent>().Subscribe(OnCompanyChange);
        }

        public override void OnDestroy()
        {
            EventAggregator.GetEvent<SelectedCompanyEvent>().Unsubscribe(OnCompanyChange);
        }

        public override void OnPageAppearingFirstTime()
        {
            base.OnPageAppearingFirstTime();
            // Reset before the first load so an earlier instance's filter choice, left in the
            // shared static field, is not read on the next return.
            _navigatedTo = AlertNavigatedToEnum.None;
            GetData();
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Only the branch for the page last opened runs; a missing or null value in any branch
            // clears that filter back to its "all" state.
            if (_navigatedTo == AlertNavigatedToEnum.SelectVehicle)
            {
                if (parameters.TryGetValue("Vehicle", out VehicleObject vehicleItem))
                {
                    if (vehicleItem != null)
                    {
                        _selectedVehicle = vehicleItem;
                        // The label shows the vehicle's PrivateCode, while filtering uses
                        // _selectedVehicle.VehicleId.
                        SelectedVehicleName = vehicleItem.PrivateCode;
                    }
                    else
                    {
                        _selectedVehicle = null;
                        SelectedVehicleName = MobileResource.AlertConfig_Label_All_Vehicle;
                    }
                }
                else
                {
                    _selectedVehicle = null;
                    SelectedVehicleName = MobileResource.AlertConfig_Label_All_Vehicle;
                }
            }
            else if (_navigatedTo == AlertNavigatedToEnum.SelectAlertType)
            {
                if (parameters.TryGetValue("AlertType", out AlertTypeObject alertItem))
                {
                    if (alertItem != null)
                    {
                        _selectedAlertID = alertItem.Id.ToString();
                        SelectedAlertTypeName = alertItem.AlertName;
                    }
                    else
                    {
                        _selectedAlertID = "";
                        SelectedAlertTypeName = MobileResource.AlertConfig_Label_All_Warnings;
                    }

                }
                else
                {
                    _selectedAlertID = "";
                    SelectedAlertTypeName = MobileResource.AlertConfig_Label_All_Warnings;
                }
            }
            else if (_navigatedTo == AlertNavigatedToEnum.SelectTime)
            {
                if (parameters.TryGetValue("AlertTime", out string timeValue))
                {
                    if (!string.IsNullOrEmpty(timeValue))
                    {
                        _selectedTimeID = timeValue;
                        // The hour is kept raw for filtering and shown with an "H" suffix, e.g.
                        // "8" becomes "8H".
                        SelectedTimeName = timeValue + "H";
                    }
                    else
                    {
                        _selectedTimeID = "";
                        SelectedTimeName = "";
                    }

                }
                else
                {
                    _selectedTimeID = "";
                    SelectedTimeName = "";
                }
            }
            else
            {
                // Reached after returning from the config page; only "CREATED" and "UPDATED"
                // trigger a message and a reload, and any other value leaves the list as it was.
                if (parameters.TryGetValue("AlertConfigRequestResult", out string resultValue))
                {
                    if (resultValue == "CREATED")
                    {
                        //Display Add Success
                        DisplayMessage.ShowMessageInfo(MobileResource.AlertListing_Message_Added);
                        GetData();
                    }
                    if (resultValue == "UPDATED")
                    {
                        // Display Updated Success
                        DisplayMessage.ShowMessageInfo(MobileResource.AlertListing_Message_Updated);
                        GetData();
                    }

                }
            }
        }
        #endregion

        private void OnCompanyChange(int companyID)
        {
            GetData();
        }

        private void GetData()
        {
            RunOnBackground(
                async () => await _alertService.GetAllAlertUserConfigurations(UserInfo.UserId),
                result =>
                {
                    // Runs on the full result before any filtering, so each item, whether shown or
                    // not, gets its ListReceiveTimes.
                    ProcessListTime(result);

                    if (UserHelper.isSpecialUser(UserInfo))
                    {
                        if (Settings.CurrentCompany != null
                        && Settings.CurrentCompany.FK_CompanyID > 0)
                        {
                            // Keeps a configuration if any of its vehicle IDs is in
                            // StaticSettings.ListVehicleOnline; e.g. "4,9" is kept when vehicle 9
                            // is listed. Each token must convert to a long.
                            var newResult = result.Where(alert => alert.VehicleIDs.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                                            .Select(x => Convert.ToInt64(x)).Any(x => StaticSettings.ListVehicleOnline.Any(y => y.VehicleId == x)));

                            _listUserAlertConfigOrigin = newResult.ToList();

                        }
                        else
                        {
                            // With no company chosen the origin list is emptied, so the filter
                            // below yields an empty list and IsExistData becomes false.
                            ListUserAlertConfig = new ObservableCollection<AlertUserConfigurationsRespone>();
                            _listUserAlertConfigOrigin = new List<AlertUserConfigurationsRespone>();
                            DisplayMessage.ShowMessageInfo(MobileResource.Common_Message_SelectCompany);
                        }
                    }
                    else
                    {
                        _listUserAlertConfigOrigin = result;
                    }

                    ListUserAlertConfig.Clear();

                    // An empty flag switches its filter off, so with nothing selected every row in
                    // the origin list passes.
                    bool isTimeEmpty = string.IsNullOrEmpty(_selectedTimeID);
                    bool isAlertEmpty = string.IsNullOrEmpty(_selectedAlertID);
                    bool isVehicleEmpty = _selectedVehicle == null;

                    // Splitting on commas matches whole tokens only: a ReceiveTimes of "7,8,12"
                    // matches hour "8" or "12" but not "1". All three conditions must hold.
                    ListUserAlertConfig =
                    _listUserAlertConfigOrigin.Where(obj =>
                    (isTimeEmpty || obj.ReceiveTimes.Split(',').Contains(_selectedTimeID))
                    &&
                    (isAlertEmpty || obj.AlertTypeIDs.Split(',').Contains(_selectedAlertID))
                    &&
                    (isVehicleEmpty || obj.VehicleIDs.Split(',').Contains(_selectedVehicle.VehicleId.ToString()))).ToObservableCollection();

                    if (ListUserAlertConfig.Count == 0)
                    {
                        IsExistData = false;
                    }
                    else
                    {
                        IsExistData = true;
                    }
                }
                );
        }

        /// <summary>
        /// Gives every item its hour ranges for display; ReceiveTimes itself is left unchanged for
        /// filtering and editing.
        /// </summary>
        private void ProcessListTime(List<AlertUserConfigurationsRespone> respone)
        {
            foreach (var item in respone)
            {
                item.ListReceiveTimes = ProcessTime(item.ReceiveTimes);
            }
        }

        /// <summary>
        /// Turns a comma list of hours into runs of consecutive values, e.g. "3,1,2,5" becomes
        /// ["1H-3H", "5H"]; a blank input gives an empty list. Each token must parse as a number.
        /// </summary>
        private List<string> ProcessTime(string times)
        {
            if (string.IsNullOrWhiteSpace(times))
            {
                return new List<string>();
            }

            // Sorting descending and then pushing onto a stack makes the pops come out ascending:
            // 5,3,2,1 pops as 1,2,3,5.
            var times2Process = times.Split(',').OrderByDescending(s => Convert.ToInt16(s)).ToList();
            var stackTimes = new Stack<string>();
            foreach (var time in times2Process)
            {
                stackTimes.Push(time);
            }

            var resultProcess = new List<string>();
            var temp1 = new List<string>();
            // The loop ends only through the break once the stack is empty; each other pass pops
            // exactly one value.
            while (stackTimes.Count >= 0)
            {
                // Flushes the last run; temp1 holds at least one value here because a non-blank
                // input always yields at least one token.
                if (stackTimes.Count == 0)
                {
                    if (temp1.Count > 1)
                    {
                        resultProcess.Add($"{temp1[0]}H-{temp1[temp1.Count - 1]}H");
                    }
                    else
                    {
                        resultProcess.Add($"{temp1[0]}H");
                    }

                    temp1.Clear();
                    break;
                }


                if (temp1.Count == 0)
                {
                    temp1.Add(stackTimes.Pop());
                }
                else if (temp1.Count > 0 && Convert.ToInt32(temp1[temp1.Count - 1]) == (Convert.ToInt32(stackTimes.Peek()) - 1))
                {
                    temp1.Add(stackTimes.Pop());
                }
                else
                {
                    // The run has ended: in the example, 5 is not 3 + 1, so "1H-3H" is emitted and
                    // a new run starts with 5. A single-value run is written without a dash.
                    if (temp1.Count > 1)
                    {
                        resultProcess.Add($"{temp1[0]}H-{temp1[temp1.Count - 1]}H");
                    }
                    else
                    {
                        resultProcess.Add($"{temp1[0]}H");
                    }

                    temp1.Clear();
                    temp1.Add(stackTimes.Pop());
                }
            }

            return resultProcess;
        }

        private async void GotoFilterAlertType()
        {
            // Recorded before navigating so OnNavigatedTo reads the "AlertType" parameter when
            // this modal page returns.
            _navigatedTo = AlertNavigatedToEnum.SelectAlertType;
            var result = new NavigationParameters();
            result.Add("AlertTime", _selectedAlertID);
            await NavigationService.NavigateAsync(@"NavigationPage/AlertFilterSelectTypePage", result, useModalNavigation: true, animated: true);
        }

        private void GotoFilterVehicle()
        {
            _navigatedTo = AlertNavigatedToEnum.SelectVehicle;
            SafeExecute(async () =>
            {
                // Passes the current vehicle, which may be null, to the picker page.
                await NavigationService.NavigateAsync(@"NavigationPage/AlertFilterSelectVehiclePage", new NavigationParameters() { { "Vehicle", _selectedVehicle } }, useModalNavigation: true, animated: true);
            });
        }

        private async void GotoFilterTime()
        {
            _navigatedTo = AlertNavigatedToEnum.SelectTime;
            var result = new NavigationParameters();
            result.Add("AlertTime", _selectedTimeID);
            await NavigationService.NavigateAsync(@"NavigationPage/AlertFilterSelectTimePage", result, useModalNavigation: true, animated: true);
        }

        private async void GotoAddNew()
        {
            // Set to None so the return from the config page is handled by the
            // "AlertConfigRequestResult" branch.
            _navigatedTo = AlertNavigatedToEnum.None;
            var result = new NavigationParameters();
            // A new request carries Id 0 with the current user and company; unlike the filter
            // pages, this page is pushed without modal navigation.
            result.Add("AlertConfigRequest", new AlertUserConfigurationsRequest()
            {
                FK_CompanyID = UserInfo.CompanyId,
                FK_UserID = UserInfo.UserId,
                Id = 0
            });
            await NavigationService.NavigateAsync("AlertConfigSettingPage", result, animated: true, useModalNavigation: false);
        }

        private async void ViewRowDetail(object parameters)
        {
            _navigatedTo = AlertNavigatedToEnum.None;
            // The tapped row arrives through ItemTappedEventArgs.ItemData and is copied field by
            // field into a request.
            var item = (parameters as ItemTappedEventArgs).ItemData as AlertUserConfigurationsRespone;
            var newObj = new AlertUserConfigurationsRequest()
            {
                AlertTypeIDs = item.AlertTypeIDs,
                VehicleIDs = item.VehicleIDs,
                ReceiveTimes = item.ReceiveTimes,
                Id = item.Id,
                FK_UserID = item.FK_UserID,
                FK_CompanyID = UserInfo.CompanyId
            };
            var result = new NavigationParameters();
            result.Add("AlertConfigRequest", newObj);
            await NavigationService.NavigateAsync("AlertConfigSettingPage", result, animated: true, useModalNavigation: false);
        }

        private async void DeleteRow(object parameters)
        {
            _navigatedTo = AlertNavigatedToEnum.None;
            // Here the parameter is the row object itself, not tap event arguments.
            var selectedItem = parameters as AlertUserConfigurationsRespone;
            // Nothing is sent unless the user confirms with OK.
            if (await PageDialog.DisplayAlertAsync(MobileResource.AlertConfig_Label_ConfirmDelete, MobileResource.AlertConfig_Content_ConfirmDelete, MobileResource.Common_Button_OK, MobileResource.Common_Button_Cancel))
            {
                var deleteModel = new DeleteAlertUserConfigurationRequest()
                {
                    FK_CompanyID = UserInfo.CompanyId,
                    FK_UserID = UserInfo.UserId,
                    PK_AlertUserConfigID = selectedItem.Id
                };

                var result = await _alertService.DeleteAlertUserConfig(deleteModel);
                // On success the row is removed locally from both lists without a refetch, and
                // IsExistData is recomputed from the filtered list.
                if (result.Data)
                {
                    _listUserAlertConfigOrigin.Remove(selectedItem);
                    ListUserAlertConfig.Remove(selectedItem);
                    IsExistData = ListUserAlertConfig.Any();
                    DisplayMessage.ShowMessageInfo(MobileResource.AlertListing_Message_DeleteSuccess);
                }
                else
                {
                    DisplayMessage.ShowMessageInfo(MobileResource.AlertListing_Message_DeleteFailed);
                }
            }
        }
    }
}
