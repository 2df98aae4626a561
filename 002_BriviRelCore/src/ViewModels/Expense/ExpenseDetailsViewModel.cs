/*
 * Shows the rows of one expense passed in as "Expense": Initialize stores it, titles the page with
 * its PrivateCode and loads its detail rows in the background into ListExpenseDetail.
 * ShowPicturnCommand opens a row's photo in a photo browser. DeleteItemCommand asks for
 * confirmation, deletes the row on the server and, on success, reloads the whole list from the
 * server. Expense must be set before a load or a delete runs, since both read its PK_ExpenseID.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms.Extensions;

namespace BriviRel.Core.ViewModels.Expense
{
    /// <summary>The items of an expense ("Expense"): an item's receipt photo is shown, an item is deleted.</summary>
    public class ExpenseDetailsViewModel : ViewModelBase
    {
        private readonly IExpenseService _expenseService;
        private ExpenseResponse expense;
        private ObservableCollection<ExpenseDetailResponse> listExpenseDetail = new ObservableCollection<ExpenseDetailResponse>();

        public ExpenseDetailsViewModel(INavigationService navigationService, IExpenseService expenseService) : base(navigationService)
        {
            _expenseService = expenseService;
            ShowPicturnCommand = new DelegateCommand<ExpenseDetailResponse>(ShowPicture);
            DeleteItemCommand = new DelegateCommand<ExpenseDetailResponse>(DeleteItem);
        }

        public ExpenseResponse Expense { get => expense; set => SetProperty(ref expense, value); }

        public ObservableCollection<ExpenseDetailResponse> ListExpenseDetail { get => listExpenseDetail; set => SetProperty(ref listExpenseDetail, value); }

        public DelegateCommand<ExpenseDetailResponse> ShowPicturnCommand { get; }

        public DelegateCommand<ExpenseDetailResponse> DeleteItemCommand { get; }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Without an "Expense" parameter nothing is loaded: Expense stays null and the list
            // stays empty.
            if (parameters != null && parameters.TryGetValue("Expense", out ExpenseResponse selected))
            {
                Expense = selected;
                Title = selected.PrivateCode;
                GetListExpenseDetail();
            }
        }

        private void GetListExpenseDetail()
        {
            // The service call runs in the background and the callback gets its result. A null
            // result leaves the current list as it is, so a failed reload keeps showing the old
            // rows.
            RunOnBackground(async () => await _expenseService.GetExpenseDetails(CurrentComanyID, Expense.PK_ExpenseID), response =>
            {
                if (response != null)
                {
                    ListExpenseDetail = response.ToObservableCollection();
                }
            });
        }

        private void ShowPicture(ExpenseDetailResponse item)
        {
            // A null row, or one without a photo URL, does nothing.
            if (!string.IsNullOrEmpty(item?.Photo))
            {
                new PhotoBrowser { Photos = new List<Photo> { new Photo { URL = item.Photo, Title = item.Name } } }.Show();
            }
        }

        private void DeleteItem(ExpenseDetailResponse item)
        {
            SafeExecute(async () =>
            {
                // A null row or a cancelled prompt returns before any server call.
                if (item == null || !await PageDialog.DisplayAlertAsync("Xác nhận xóa", "Bạn chắc chắn muốn xóa khoản chi này?", MobileResource.Common_Button_OK, MobileResource.Common_Button_Cancel))
                {
                    return;
                }
                // The request names both the parent expense and the row. Only a true answer counts
                // as deleted, and the list is then fetched anew rather than edited locally.
                if (await _expenseService.DeleteExpense(new ExpenseDeleteRequest { CompanyID = CurrentComanyID, PK_ExpenseID = Expense.PK_ExpenseID, PK_ExpenseDetailID = item.PK_ExpenseDetailID }))
                {
                    GetListExpenseDetail();
                }
                else
                {
                    DisplayMessage.ShowMessageError(MobileResource.Common_Message_ErrorTryAgain);
                }
            });
        }
    }
}
