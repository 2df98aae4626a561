/*
 * Collects a new expense for one vehicle on one date. The date comes back from the calendar page
 * through SelectDateEvent, and the vehicle and the chosen expense types come back as navigation
 * parameters to OnNavigatedTo. Save checks them with Validate before sending one request with a
 * detail line per type. The event subscription made in Initialize is removed in OnDestroy, so the
 * two must stay paired. On success the page goes back; on failure it stays with the entries kept.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms.Extensions;

namespace BriviRel.Core.ViewModels.Expense
{
    /// <summary>
    /// Enters an expense of a vehicle on a day: the expense types are picked on SelectExpensesTypePage,
    /// each gets its cost. The vehicle, a type and every cost are required.
    /// </summary>
    public class ImportExpenseViewModel : ViewModelBase
    {
        private readonly IExpenseService _expenseService;
        /// <summary>
        /// Starts at today's date with no time part, so saving without picking a date records
        /// today.
        /// </summary>
        private DateTime expenseDate = DateTime.Today;
        private Vehicle selectedVehicle;
        private ObservableCollection<ExpensesTypeResponse> listExpensesType = new ObservableCollection<ExpensesTypeResponse>();

        public ImportExpenseViewModel(INavigationService navigationService, IExpenseService expenseService) : base(navigationService)
        {
            _expenseService = expenseService;
            // The calendar gets the current date and the StartDate picker type. Its answer comes
            // back through SelectDateEvent, which UpdateDate filters by that same picker type.
            SelectDateCommand = new DelegateCommand(() => SafeExecute(async () =>
                await NavigationService.NavigateAsync("SelectDateCalendar", new NavigationParameters { { "DataPicker", ExpenseDate }, { "PickerType", (int)PickerType.StartDate } })));
            // The selection page gets a copy of the current types so it can start from them; its
            // answer replaces ListExpensesType in OnNavigatedTo.
            SelectExpensesTypeCommand = new DelegateCommand(() => SafeExecute(async () =>
                await NavigationService.NavigateAsync("SelectExpensesTypePage", new NavigationParameters { { "ExpensesType", ListExpensesType.ToList() } })));
            SaveCommand = new DelegateCommand(Save);
        }

        public DateTime ExpenseDate { get => expenseDate; set => SetProperty(ref expenseDate, value); }

        public Vehicle SelectedVehicle { get => selectedVehicle; set => SetProperty(ref selectedVehicle, value); }

        /// <summary>The expense types picked, each with its cost (Fee).</summary>
        public ObservableCollection<ExpensesTypeResponse> ListExpensesType { get => listExpensesType; set => SetProperty(ref listExpensesType, value); }

        public DelegateCommand SelectDateCommand { get; }

        public DelegateCommand SelectExpensesTypeCommand { get; }

        public DelegateCommand SaveCommand { get; }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            EventAggregator.GetEvent<SelectDateEvent>().Subscribe(UpdateDate);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters == null)
            {
                return;
            }
            if (parameters.TryGetValue("Vehicle", out Vehicle vehicle))
            {
                SelectedVehicle = vehicle;
            }
            // The returned list replaces the current one whole, so a type left out of it is
            // dropped along with its cost.
            if (parameters.TryGetValue("ExpensesType", out List<ExpensesTypeResponse> types) && types != null)
            {
                ListExpensesType = types.ToObservableCollection();
            }
        }

        public override void OnDestroy()
        {
            EventAggregator.GetEvent<SelectDateEvent>().Unsubscribe(UpdateDate);
            base.OnDestroy();
        }

        private void UpdateDate(PickerDateResponse param)
        {
            // Date events of any other picker type are ignored, and .Date drops the time part of
            // the value kept.
            if (param.PickerType == (int)PickerType.StartDate)
            {
                ExpenseDate = param.Value.Date;
            }
        }

        private bool Validate()
        {
            // A vehicle with VehicleId 0 counts as none chosen.
            if (SelectedVehicle == null || SelectedVehicle.VehicleId == 0)
            {
                DisplayMessage.ShowMessageError(MobileResource.Common_Message_RequiredVehicle);
                return false;
            }
            if (ListExpensesType.Count == 0)
            {
                DisplayMessage.ShowMessageError("Vui lòng chọn loại chi phí");
                return false;
            }
            // The first type with a cost of zero or less is named in the message. For example,
            // types with fees 50000 and 0 stop at the second.
            var noCost = ListExpensesType.FirstOrDefault(x => x.Fee <= 0);
            if (noCost != null)
            {
                DisplayMessage.ShowMessageError($"Vui lòng nhập số tiền của {noCost.Name}");
                return false;
            }
            return true;
        }

        private void Save()
        {
            SafeExecute(async () =>
            {
                if (!Validate())
                {
                    return;
                }
                // Each chosen type becomes one detail line: its ID as FK_ExpenseTypeID, its name,
                // and its Fee cast to decimal as ExpenseCost.
                var saved = await _expenseService.SaveExpense(new ExpenseSaveRequest
                {
                    CompanyID = CurrentComanyID,
                    VehicleID = SelectedVehicle.VehicleId,
                    ExpenseDate = ExpenseDate,
                    UserID = UserInfo.UserId,
                    Details = ListExpensesType.Select(x => new ExpenseDetailResponse { FK_ExpenseTypeID = x.ID, Name = x.Name, ExpenseCost = (decimal)x.Fee }).ToList()
                });
                // Only a true result counts as saved. Otherwise the page stays with everything
                // entered, so the user can try again.
                if (saved)
                {
                    DisplayMessage.ShowMessageSuccess("Lưu chi phí thành công");
                    await NavigationService.GoBackAsync();
                }
                else
                {
                    DisplayMessage.ShowMessageError(MobileResource.Common_Message_ErrorTryAgain);
                }
            });
        }
    }
}
