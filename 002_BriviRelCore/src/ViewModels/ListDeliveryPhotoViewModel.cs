/*
 * Lists delivery-photo records for a date range and lets the user search, add, edit and delete
 * them. Initialize subscribes UpdateDate to SelectDateEvent and does the first load. Each load
 * through GetListDeliveryPhoto replaces ListDeliveryPhotoOrigin with the server result, then
 * refills the bound ListDeliveryPhoto, filtered by SearchText when it is set. Typed searches
 * filter only that cached list, so changing the dates has no effect until
 * FilterDeliveryPhotoCommand validates the range and reloads. Add and edit open
 * ModifyDeliveryPhotoPage; after a save there, the return carries "ReloadDeliveryPhoto" and
 * OnNavigatedTo loads the list again.
 */
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using BriviRel.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Commands;
using Xamarin.Forms.Extensions;
using BriviRel.Entities.RequestEntity;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Prism.Navigation;
using Xamarin.Forms;
using BriviRel.Service;
using BriviRel.Service.Utilities;
using BriviRel.Entities.Enums;
using System.Threading;

namespace BriviRel.Core.ViewModels
{
    public class ListDeliveryPhotoViewModel : ViewModelBase
    {
        private readonly IDeliveryPhotoService _deliveryPhotoService;
        private readonly IMapper _mapper;
        private string searchText;
        /// <summary>
        /// Belongs to the newest pending search; each keystroke cancels the previous one so only
        /// the last text within 500 ms is filtered.
        /// </summary>
        private CancellationTokenSource cts;
        /// <summary>
        /// The default range is exactly the allowed span ending now, so the first load passes the
        /// same limit that Validate enforces.
        /// </summary>
        private DateTime selectedStartDate = DateTime.Now.AddDays(-CompanyConfigurationHelper.AllowedDayView_DeliveryHistories);
        private DateTime selectedEndDate = DateTime.Now;

        /// <summary>
        /// Bound list shown on screen; it is replaced as a whole on each load or search, never
        /// edited in place.
        /// </summary>
        private ObservableCollection<DeliveryHistoryModel> listDeliveryPhoto = new ObservableCollection<DeliveryHistoryModel>();
        /// <summary>
        /// Unfiltered copy of the last server result; searches filter this copy instead of calling
        /// the server again.
        /// </summary>
        private List<DeliveryHistoryModel> ListDeliveryPhotoOrigin = new List<DeliveryHistoryModel>();

        public ListDeliveryPhotoViewModel(INavigationService navigationService,
            IDeliveryPhotoService deliveryPhotoService,
            IMapper mapper):base(navigationService)
        {
            _deliveryPhotoService = deliveryPhotoService;
            _mapper = mapper;
            AddDeliveryPhotoCommand = new DelegateCommand(AddDeliveryPhoto);
            SearchDeliveryPhotoCommand = new DelegateCommand<TextChangedEventArgs>(SearchDeliveryPhoto);
            FilterDeliveryPhotoCommand = new DelegateCommand(FilterDeliveryPhoto);
            DeleteDeliveryPhotoCommand = new DelegateCommand<DeliveryHistoryModel>(DeleteDeliveryPhoto);
            EditDeliveryPhotoCommand = new DelegateCommand<DeliveryHistoryModel>(EditDeliveryPhoto);
            SelectStartDateCommand = new DelegateCommand(SelectStartDate);
            SelectEndDateCommand = new DelegateCommand(SelectEndDate);
        }

        #region Properties
        public DateTime SelectedStartDate
        {
            get { return selectedStartDate; }
            set { SetProperty(ref selectedStartDate, value); }
        }
        public DateTime SelectedEndDate
        {
            get { return selectedEndDate; }
            set { SetProperty(ref selectedEndDate, value); }
        }
        public string SearchText
        {
            get { return searchText; }
            set { SetProperty<string>(ref searchText, value); }
        }
        public ObservableCollection<DeliveryHistoryModel> ListDeliveryPhoto
        {
            get { return listDeliveryPhoto; }
            set { SetProperty(ref listDeliveryPhoto, value); }
        }
        public DelegateCommand AddDeliveryPhotoCommand { get; private set; }
        public DelegateCommand<DeliveryHistoryModel> EditDeliveryPhotoCommand { get; private set; }
        public DelegateCommand<TextChangedEventArgs> SearchDeliveryPhotoCommand { get; private set; }
        public DelegateCommand FilterDeliveryPhotoCommand { get; private set; }
        public DelegateCommand<DeliveryHistoryModel> DeleteDeliveryPhotoCommand { get; private set; }
        public DelegateCommand SelectStartDateCommand { get; private set; }
        public DelegateCommand SelectEndDateCommand { get; private set; }
        #endregion

        #region Methods
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // The date pages opened by SelectStartDate and SelectEndDate report their choice
            // through this event; changing a date does not reload the list by itself.
            EventAggregator.GetEvent<SelectDateEvent>().Subscribe(UpdateDate);
            GetListDeliveryPhoto();
            EventAggregator.GetEvent<UserBehaviorEvent>()
                .Publish(new UserBehaviorModel { Page = MenuKeyEnums.DeliveryDeliveryHistory, ActionType = UserActionType.View });
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // ModifyDeliveryPhotoViewModel sends this key when it goes back after a successful
            // save, so only that return triggers a reload.
            if (parameters != null && parameters.ContainsKey("ReloadDeliveryPhoto"))
            {
                GetListDeliveryPhoto();
            }
        }

        /// <summary>
        /// PickerType tells which bound date the value belongs to; a value of any other type is
        /// ignored.
        /// </summary>
        private void UpdateDate(PickerDateResponse param)
        {
            if (param.PickerType == (int)PickerType.StartDate)
            {
                SelectedStartDate = param.Value;
            }
            else if (param.PickerType == (int)PickerType.EndDate)
            {
                SelectedEndDate = param.Value;
            }
        }

        private void SelectStartDate()
        {
            SafeExecute(async () =>
            {
                NavigationParameters param = new NavigationParameters();
                // The calendar page gets the current value to show first and the picker type,
                // which comes back in PickerDateResponse so UpdateDate can tell start from end.
                param.Add("DataPicker", SelectedStartDate);
                param.Add("PickerType", (int)PickerType.StartDate);
                await NavigationService.NavigateAsync("SelectDateCalendar", param);
            });
        }

        private void SelectEndDate()
        {
            SafeExecute(async () =>
            {
                NavigationParameters param = new NavigationParameters();
                param.Add("DataPicker", SelectedEndDate);
                param.Add("PickerType", (int)PickerType.EndDate);
                await NavigationService.NavigateAsync("SelectDateCalendar", param);
            });
        }

        private void AddDeliveryPhoto()
        {
            SafeExecute(async () =>
            {
                // CheckPermision is called each time the command runs; when it returns false, only
                // an error message is shown and no navigation happens.
                if (CheckPermision(MenuAction.AddDeliveryPhoto))
                {
                    NavigationParameters param = new NavigationParameters();
                    // A new model has an empty PK_DeliveryHistoryID, which the modify page treats
                    // as "add" and not "edit".
                    param.Add("DeliveryPhoto", new DeliveryHistoryModel());
                    await NavigationService.NavigateAsync("ModifyDeliveryPhotoPage", param, useModalNavigation: false);
                }
                else
                {
                    DisplayMessage.ShowMessageError("Bạn không có quyền thêm thông tin giao hàng");
                }
            });
        }

        private void SearchDeliveryPhoto(TextChangedEventArgs args)
        {
            // Cancelling the old source makes its pending Task.Delay throw, so the earlier search
            // stops before it reaches its filter.
            if (cts != null) cts.Cancel(true);
            cts = new CancellationTokenSource();

            RunOnBackground<List<DeliveryHistoryModel>>(async () =>
            {
                // Debounce: typing "a" then "b" within 500 ms cancels the "a" wait, and only the
                // text after "b" is filtered.
                await Task.Delay(500, cts.Token);

                string userInput = args.NewTextValue;
                // Blank or whitespace text restores the full cached list as a new copy, so the
                // origin list never becomes the bound collection itself.
                if (string.IsNullOrWhiteSpace(userInput))
                {
                    return ListDeliveryPhotoOrigin.ToList();
                };
                    // Matches when Address or Note contains the input under UnSignContains; a
                    // record whose two fields are both null never matches.
                    return ListDeliveryPhotoOrigin.FindAll(x => (x.Address != null && x.Address.UnSignContains(userInput)) || (x.Note != null && x.Note.UnSignContains(userInput)));

            }, response =>
            {
                // The result is wrapped in a new ObservableCollection, and setting the property
                // raises change notification so the bound view redraws.
                ListDeliveryPhoto = response.ToObservableCollection();
            }, jumpThread: false);
        }

        private bool Validate()
        {
            // TimeSpan.Days counts whole days only. With an allowed span of 30, an end date 35
            // days after the start is rejected, while 30 days and 23 hours counts as 30 and
            // passes.
            if ((SelectedEndDate - SelectedStartDate).Days > CompanyConfigurationHelper.AllowedDayView_DeliveryHistories)
            {
                DisplayMessage.ShowMessageError($"Hệ thống chỉ hỗ trợ tìm kiếm trong tối đa {CompanyConfigurationHelper.AllowedDayView_DeliveryHistories} ngày");
                return false;
            }
            return true;
        }

        private void GetListDeliveryPhoto()
        {
            RunOnBackground(async () =>
            {
                // The request uses the current SelectedStartDate and SelectedEndDate whether or
                // not Validate ran first; Initialize and the reload paths skip validation.
                DeliveryHistoryRequest req = new DeliveryHistoryRequest
                {
                    CompanyID = CurrentComanyID,
                    FromDate = SelectedStartDate,
                    ToDate = SelectedEndDate
                };
                var response = await _deliveryPhotoService.GetListDeliveryPhoto(req);
                if (response != null)
                {
                    // A null response leaves both lists as they were, so a failed load keeps the
                    // previous results on screen.
                    ListDeliveryPhotoOrigin = _mapper.MapListProperties<DeliveryHistoryModel>(response);
                    // Applies the current SearchText again to the fresh data, so a reload after a
                    // save or delete keeps the user's filter.
                    ListDeliveryPhoto = string.IsNullOrEmpty(SearchText)
                        ? ListDeliveryPhotoOrigin.ToObservableCollection()
                        : ListDeliveryPhotoOrigin.FindAll(x => (x.Address != null && x.Address.UnSignContains(SearchText)) || (x.Note != null && x.Note.UnSignContains(SearchText))).ToObservableCollection();
                }
            });
        }

        private void FilterDeliveryPhoto()
        {
            SafeExecute(() =>
            {
                if (Validate())
                {
                    // The HUD object is disposed when this block exits, and GetListDeliveryPhoto
                    // returns after handing its work to RunOnBackground.
                    using (new HUDService())
                    {
                        GetListDeliveryPhoto();
                    }
                }
            });
        }

        private void DeleteDeliveryPhoto(DeliveryHistoryModel selected)
        {
            SafeExecute(async () =>
            {
                if (CheckPermision(MenuAction.DeleteDeliveryPhoto))
                {
                    // Nothing is deleted unless the user confirms; cancelling the dialog ends the
                    // command without a message.
                    bool result = await PageDialog.DisplayAlertAsync("Xác nhận xóa", "Bạn chắc chắc muốn xóa thông tin giao hàng này?", "Đồng ý", "Hủy");
                    if (result)
                    {
                        using (new HUDService())
                        {
                            // Only the record ID, the company and the acting user are sent; the
                            // bound list is not changed locally.
                            var req = new DeliveryHistoryDeleteRequest
                            {
                                CompanyID = CurrentComanyID,
                                PK_DeliveryHistoryID = selected.PK_DeliveryHistoryID,
                                UserID = UserInfo.UserId
                            };
                            var response = await _deliveryPhotoService.DeleteDeliveryPhoto(req);
                            // On success the list is fetched again from the server instead of
                            // removing the item from ListDeliveryPhoto.
                            if (response)
                            {
                                DisplayMessage.ShowMessageSuccess("Xóa thông tin giao hàng thành công");
                                // Reload list
                                GetListDeliveryPhoto();
                            }
                            else
                            {
                                DisplayMessage.ShowMessageError("Xóa thông tin giao hàng thất bại");
                            }
                        }
                    }
                }
                else
                {
                    DisplayMessage.ShowMessageError("Bạn không có quyền xóa thông tin giao hàng");
                }
            });
        }

        private void EditDeliveryPhoto(DeliveryHistoryModel selected)
        {
            SafeExecute(async () =>
            {
                if (CheckPermision(MenuAction.UpdateDeliveryPhoto))
                {
                    NavigationParameters param = new NavigationParameters();
                    // The selected instance itself is passed, and its non-empty
                    // PK_DeliveryHistoryID makes the modify page open in edit mode.
                    param.Add("DeliveryPhoto", selected);
                    await NavigationService.NavigateAsync("ModifyDeliveryPhotoPage", param, useModalNavigation: false);
                }
                else
                {
                    DisplayMessage.ShowMessageError("Bạn không có quyền sửa thông tin giao hàng");
                }
            });
        }
        #endregion
    }
}
