/*
 * Lists a company's expenses between two dates, for one vehicle or for all of them, and lets the
 * user open, delete or add expenses. The dates are chosen on a calendar page whose answer comes
 * back through SelectDateEvent; the subscription is made in Initialize and removed in OnDestroy.
 * The list is fetched again on each navigation to the page and after each successful delete, and a
 * search with a start date later than the end date is refused.
 */
using System;
using System.Collections.ObjectModel;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms.Extensions;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Core.ViewModels.Expense
{
    /// <summary>
    /// The expenses of the company's vehicles (or of the vehicle picked) between two days: each opens
    /// its items, a swipe deletes it, the add button enters a new one.
    /// </summary>
    public class ExpenceManagementViewModel : ViewModelBase
    {
        private readonly IExpenseService _expenseService;
        /// <summary>
        /// The default span runs from seven days ago through today; both are whole days with no
        /// time part.
        /// </summary>
        private DateTime fromDate = DateTime.Today.AddDays(-7);
        private DateTime toDate = DateTime.Today;
        private Vehicle selectedVehicle;
        private ObservableCollection<ExpenseResponse> listExpense = new ObservableCollection<ExpenseResponse>();

        public ExpenceManagementViewModel(INavigationService navigationService, IExpenseService expenseService) : base(navigationService)
        {
            _expenseService = expenseService;
            // Each date button opens the calendar with the current value and a PickerType, which
            // UpdateDate uses to tell which date the answer is for.
            SelectFromDateCommand = new DelegateCommand(() => SelectDate(FromDate, PickerType.StartDate));
            SelectToDateCommand = new DelegateCommand(() => SelectDate(ToDate, PickerType.EndDate));
            SearchCommand = new DelegateCommand(GetListExpense);
            AddExpenseCommand = new DelegateCommand(() => SafeExecute(async () => await NavigationService.NavigateAsync("ImportExpensePage")));
            SelectExpenseCommand = new DelegateCommand<ItemTappedEventArgs>(SelectExpense);
            DeleteItemCommand = new DelegateCommand<ExpenseResponse>(DeleteExpense);
        }

        public DateTime FromDate { get => fromDate; set => SetProperty(ref fromDate, value); }

        public DateTime ToDate { get => toDate; set => SetProperty(ref toDate, value); }

        /// <summary>The vehicle whose expenses are listed; none lists every vehicle's.</summary>
        public Vehicle SelectedVehicle { get => selectedVehicle; set => SetProperty(ref selectedVehicle, value); }

        public ObservableCollection<ExpenseResponse> ListExpense { get => listExpense; set => SetProperty(ref listExpense, value); }

        public DelegateCommand SelectFromDateCommand { get; }

        public DelegateCommand SelectToDateCommand { get; }

        public DelegateCommand SearchCommand { get; }

        public DelegateCommand AddExpenseCommand { get; }

        public DelegateCommand<ItemTappedEventArgs> SelectExpenseCommand { get; }

        public DelegateCommand<ExpenseResponse> DeleteItemCommand { get; }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // This subscription is paired with the Unsubscribe in OnDestroy; removing either one
            // would break that pairing.
            EventAggregator.GetEvent<SelectDateEvent>().Subscribe(UpdateDate);
        }

        /// <summary>The list is fetched when the page shows: at first, and back from a picker, an expense's items or a new expense.</summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // A "Vehicle" parameter replaces the selection; without one, the previous vehicle, or
            // none, stays selected.
            if (parameters != null && parameters.TryGetValue("Vehicle", out Vehicle vehicle))
            {
                SelectedVehicle = vehicle;
            }
            GetListExpense();
        }

        public override void OnDestroy()
        {
            EventAggregator.GetEvent<SelectDateEvent>().Unsubscribe(UpdateDate);
            base.OnDestroy();
        }

        private void UpdateDate(PickerDateResponse param)
        {
            // Only the date part of the answer is kept; answers with any other picker type are
            // ignored.
            if (param.PickerType == (int)PickerType.StartDate)
            {
                FromDate = param.Value.Date;
            }
            else if (param.PickerType == (int)PickerType.EndDate)
            {
                ToDate = param.Value.Date;
            }
        }

        private void SelectDate(DateTime value, PickerType pickerType)
        {
            SafeExecute(async () =>
            {
                await NavigationService.NavigateAsync("SelectDateCalendar", new NavigationParameters { { "DataPicker", value }, { "PickerType", (int)pickerType } });
            });
        }

        private void GetListExpense()
        {
            // The same day for both dates is allowed; only a start date later than the end date is
            // refused, and the list is left as it was.
            if (FromDate > ToDate)
            {
                DisplayMessage.ShowMessageInfo(MobileResource.Common_Message_ErrorFromDateBiggerToDate);
                return;
            }
            // A missing vehicle or a VehicleId of 0 sends a null ID, which asks for every
            // vehicle's expenses.
            RunOnBackground(async () => await _expenseService.GetListExpense(new ExpenseRequest
            {
                CompanyID = CurrentComanyID,
                VehicleID = SelectedVehicle?.VehicleId > 0 ? SelectedVehicle.VehicleId : null,
                FromDate = FromDate,
                ToDate = ToDate
            }), response =>
            {
                // A null response keeps the list that was already shown.
                if (response != null)
                {
                    ListExpense = response.ToObservableCollection();
                }
            });
        }

        private void SelectExpense(ItemTappedEventArgs args)
        {
            if (args?.ItemData is ExpenseResponse expense)
            {
                SafeExecute(async () => await NavigationService.NavigateAsync("ExpenseDetailsPage", new NavigationParameters { { "Expense", expense } }));
            }
        }

        private void DeleteExpense(ExpenseResponse expense)
        {
            SafeExecute(async () =>
            {
                // A null item or a cancelled confirmation ends the command without a request.
                if (expense == null || !await PageDialog.DisplayAlertAsync("Xác nhận xóa", "Bạn chắc chắn muốn xóa chi phí này?", MobileResource.Common_Button_OK, MobileResource.Common_Button_Cancel))
                {
                    return;
                }
                // After a successful delete the whole list is fetched again rather than the item
                // being removed locally, so the list shows the server's current state.
                if (await _expenseService.DeleteExpense(new ExpenseDeleteRequest { CompanyID = CurrentComanyID, PK_ExpenseID = expense.PK_ExpenseID }))
                {
                    GetListExpense();
                }
                else
                {
                    DisplayMessage.ShowMessageError(MobileResource.Common_Message_ErrorTryAgain);
                }
            });
        }
    }
}
