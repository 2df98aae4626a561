/*
 * Searches the company's alerts a page at a time, using the dates and the type and vehicle
 * filters. Each search restarts at page one and replaces the list, while each load-more appends
 * the next page. LoadMoreItemsCommand can run only while hasMore is set and IsBusy is not; hasMore
 * is set when the last page came back full. The picker pages and the handling popup answer through
 * OnNavigatedTo. A SelectedCompanyEvent clears the vehicle and searches again. Marking alerts read
 * updates the rows in place and lowers the shared alert count in GlobalResources.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Entities.RequestEntity.Alert;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.ListView.XForms;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The company's alerts between two times, by alert type and vehicle, a page at a time; opens
    /// one, marks alerts read and opens the handling of one.
    /// </summary>
    public class AlertOnlineViewModel : ViewModelBase
    {
        /// <summary>
        /// Sent to the server as the page size; an answer with fewer rows than this is taken as the
        /// last page.
        /// </summary>
        private const int PageSize = 20;

        private readonly IAlertService _alertService;
        /// <summary>
        /// The last page loaded. Search resets it to 1, and LoadMore raises it only once its page
        /// has arrived.
        /// </summary>
        private int pageIndex = 1;
        private bool hasMore;
        /// <summary>
        /// The search in flight, kept so that a newer search can cancel it.
        /// </summary>
        private CancellationTokenSource searching;

        public AlertOnlineViewModel(INavigationService navigationService, IAlertService alertService) : base(navigationService)
        {
            _alertService = alertService;
            Title = MobileResource.Get("Alert_Label_TilePage");
            SearchCommand = new DelegateCommand(Search);
            DateSelectedCommand = new DelegateCommand<object>(_ => Search());
            // Load-more is refused while a load is running and after the last page.
            LoadMoreItemsCommand = new DelegateCommand<object>(LoadMore, _ => hasMore && !IsBusy);
            PushAlerTypeComboboxCommand = new DelegateCommand(() => Open("NavigationPage/SelectAlertTypePage", null, true));
            SelectVehicleCommand = new DelegateCommand(() => Open("NavigationPage/AlertFilterSelectVehiclePage",
                new NavigationParameters { { "Vehicle", SelectedVehicle } }, true));
            PushAlertDetailCommand = new DelegateCommand<ItemTappedEventArgs>(args =>
            {
                if (args?.ItemData is AlertOnlineDetailModel alert)
                {
                    Open(alert.IsMaskAlert ? "AlertMaskDetailPage" : "AlertDetailPage", new NavigationParameters { { "Alert", alert } }, false);
                }
            });
            HandleAlertCommand = new DelegateCommand<AlertOnlineDetailModel>(alert => Open("AlertHandlingPage", new NavigationParameters { { "Alert", alert } }, false));
            ReadAlertCommand = new DelegateCommand<AlertOnlineDetailModel>(ReadAlert);
            ReadAllCommand = new DelegateCommand(ReadAll);
        }

        private DateTime fromDate = DateTime.Today;
        public DateTime FromDate
        {
            get => fromDate;
            set => SetProperty(ref fromDate, value);
        }

        /// <summary>
        /// The default range is today from 00:00 through 23:59.
        /// </summary>
        private DateTime toDate = DateTime.Today.AddDays(1).AddMinutes(-1);
        public DateTime ToDate
        {
            get => toDate;
            set => SetProperty(ref toDate, value);
        }

        private ObservableCollection<AlertOnlineDetailModel> listAlert = new ObservableCollection<AlertOnlineDetailModel>();
        public ObservableCollection<AlertOnlineDetailModel> ListAlert
        {
            get => listAlert;
            set => SetProperty(ref listAlert, value);
        }

        private AlertTypeModel selectedAlertType;
        /// <summary>The alert type to show; null: all.</summary>
        public AlertTypeModel SelectedAlertType
        {
            get => selectedAlertType;
            set => SetProperty(ref selectedAlertType, value);
        }

        private VehicleObject selectedVehicle;
        /// <summary>The vehicle to show; null: all.</summary>
        public VehicleObject SelectedVehicle
        {
            get => selectedVehicle;
            set => SetProperty(ref selectedVehicle, value);
        }

        /// <summary>The vehicle filter is offered only where there is more than one vehicle to choose.</summary>
        public bool IsShowVehicleCombobox => StaticSettings.ListVehicleOnline?.Count > 1;

        /// <summary>Without the vehicle filter, the alert-type filter takes its column too.</summary>
        public int ColumnSpan => IsShowVehicleCombobox ? 1 : 2;

        public ICommand SearchCommand { get; }

        public ICommand DateSelectedCommand { get; }

        public DelegateCommand<object> LoadMoreItemsCommand { get; }

        public ICommand PushAlerTypeComboboxCommand { get; }

        public ICommand SelectVehicleCommand { get; }

        public ICommand PushAlertDetailCommand { get; }

        public ICommand HandleAlertCommand { get; }

        public ICommand ReadAlertCommand { get; }

        public ICommand ReadAllCommand { get; }

        public override void Initialize(INavigationParameters parameters)
        {
            // Paired with the unsubscribe in OnDestroy, so the handler stops when the page is
            // destroyed.
            EventAggregator.GetEvent<SelectedCompanyEvent>().Subscribe(OnCompanyChanged);
        }

        public override void OnDestroy()
        {
            EventAggregator.GetEvent<SelectedCompanyEvent>().Unsubscribe(OnCompanyChanged);
        }

        /// <summary>
        /// Only the first appearance searches; later returns to the page search only when a
        /// parameter asks for it.
        /// </summary>
        public override void OnPageAppearingFirstTime() => Search();

        /// <summary>The pickers answer with the type or vehicle chosen (null: all); the handling page asks for a reload.</summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // ContainsKey is used rather than reading a value, so a picker answering with null
            // clears the filter to "all". Choosing a filter does not search here; the list changes
            // at the next search.
            if (parameters.ContainsKey("AlertType"))
            {
                SelectedAlertType = parameters.GetValue<AlertTypeModel>("AlertType");
            }
            if (parameters.ContainsKey("Vehicle"))
            {
                SelectedVehicle = parameters.GetValue<VehicleObject>("Vehicle");
            }
            if (parameters.ContainsKey("IsReloadAlert"))
            {
                Search();
            }
        }

        private void OnCompanyChanged(int companyId)
        {
            // The vehicle chosen belongs to the previous company, so it is cleared before the
            // search.
            SelectedVehicle = null;
            Search();
        }

        private void Open(string name, INavigationParameters parameters, bool modal)
        {
            SafeExecute(async () => await NavigationService.NavigateAsync(name, parameters, modal));
        }

        /// <summary>The first page of alerts for the filters; a start after the end is refused.</summary>
        private void Search()
        {
            // A refused search leaves the list as it was.
            if (FromDate > ToDate)
            {
                DisplayMessage.ShowMessageInfo(MobileResource.Get("Common_Message_ErrorFromDateBiggerToDate"));
                return;
            }
            // Reset before the request is built, so CreateRequest's default page 1 and this index
            // agree.
            pageIndex = 1;
            // A search started later drops the answer of this one.
            searching?.Cancel();
            searching = new CancellationTokenSource();
            RunOnBackground(() => _alertService.GetAlertOnline(CreateRequest()), result =>
            {
                ListAlert = new ObservableCollection<AlertOnlineDetailModel>(result);
                SetHasMore(result);
            }, cancellation: searching, showLoading: true);
        }

        /// <summary>The next page, added under the alerts shown; the list shows its busy mark meanwhile.</summary>
        private void LoadMore(object listView)
        {
            // The command parameter is the list view when the view passes one; its own busy mark
            // is set only then.
            var list = listView as SfListView;
            if (list != null)
            {
                list.IsBusy = true;
            }
            IsBusy = true;
            // Asks for pageIndex + 1, but pageIndex grows only when the answer arrives. After page
            // 1 the request is for page 2, and a failed load leaves the index as it was, so the
            // next try asks for page 2 again.
            RunOnBackground(() => _alertService.GetAlertOnline(CreateRequest(pageIndex + 1)), result =>
            {
                pageIndex++;
                foreach (var alert in result)
                {
                    ListAlert.Add(alert);
                }
                SetHasMore(result);
            }, onFinally: () =>
            {
                // Clears both busy marks when the load ends, so the list stops showing its busy
                // mark.
                IsBusy = false;
                if (list != null)
                {
                    list.IsBusy = false;
                }
            });
        }

        private void SetHasMore(List<AlertOnlineDetailModel> page)
        {
            // With 20 rows more may exist; with 13 this was the last page. A last page of exactly
            // 20 costs one extra load, which comes back empty and clears hasMore.
            hasMore = page.Count == PageSize;
            // The command's CanExecute reads hasMore, so the list must be told that it may have
            // changed.
            LoadMoreItemsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// A VehicleID or AlertTypeID of 0 is sent when no filter is chosen, meaning all.
        /// </summary>
        private AlertOnlineRequest CreateRequest(int page = 1)
        {
            return new AlertOnlineRequest
            {
                CompanyID = CurrentComanyID,
                XNCode = CurrentXNCode,
                UserID = UserInfo.UserId,
                VehicleID = SelectedVehicle?.VehicleId ?? 0,
                AlertTypeID = SelectedAlertType?.Id ?? 0,
                FromDate = FromDate,
                ToDate = ToDate,
                PageIndex = page,
                PageSize = PageSize
            };
        }

        private void ReadAlert(AlertOnlineDetailModel alert)
        {
            // An alert already read sends nothing, so the shared count is not lowered twice for
            // it.
            if (alert == null || alert.IsRead)
            {
                return;
            }
            // The collection initializer adds the one id to the request's own AlertIDs list.
            var request = new AlertReadRequest { CompanyID = CurrentComanyID, UserID = UserInfo.UserId, AlertIDs = { alert.PK_AlertDetailID } };
            RunOnBackground(() => _alertService.ReadAlert(request), done =>
            {
                if (!done)
                {
                    return;
                }
                // The row changes only after the server confirms.
                alert.IsRead = true;
                // Putting the row back in its place makes the list draw it again as read.
                var index = ListAlert.IndexOf(alert);
                if (index >= 0)
                {
                    ListAlert[index] = alert;
                }
                // The shared unread count never goes below zero.
                GlobalResources.Current.TotalAlert = Math.Max(0, GlobalResources.Current.TotalAlert - 1);
            });
        }

        private void ReadAll()
        {
            var request = new AlertReadRequest { CompanyID = CurrentComanyID, UserID = UserInfo.UserId, IsReadAll = true };
            RunOnBackground(() => _alertService.ReadAlert(request), done =>
            {
                if (!done)
                {
                    return;
                }
                foreach (var alert in ListAlert)
                {
                    alert.IsRead = true;
                }
                // A new collection of the same alerts makes the list draw every row again as read.
                ListAlert = new ObservableCollection<AlertOnlineDetailModel>(ListAlert);
                // The count drops to zero because the server marked every alert read, including
                // alerts on pages not yet loaded.
                GlobalResources.Current.TotalAlert = 0;
            });
        }
    }
}
