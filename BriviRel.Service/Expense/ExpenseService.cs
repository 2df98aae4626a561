/*
 * Lists, details, saves and deletes expenses through api/expense paths via TryCallAsync with no
 * fallback value. Only the detail lookup is a GET, with the company and expense ids in the query.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The expenses through the API.</summary>
    public class ExpenseService : ServiceBase, IExpenseService
    {
        public Task<List<ExpenseResponse>> GetListExpense(ExpenseRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<ExpenseRequest, List<ExpenseResponse>>("api/expense/list", request));
        }

        public Task<List<ExpenseDetailResponse>> GetExpenseDetails(int companyId, Guid expenseId)
        {
            // The expense Guid goes in its default hyphenated form, which needs no escaping.
            return TryCallAsync(() => RequestProvider.GetAsync<List<ExpenseDetailResponse>>($"api/expense/detail?companyId={companyId}&expenseId={expenseId}"));
        }

        public Task<bool> SaveExpense(ExpenseSaveRequest request)
        {
            // Save and delete return the server's bool as it comes.
            return TryCallAsync(() => RequestProvider.PostAsync<ExpenseSaveRequest, bool>("api/expense/save", request));
        }

        public Task<bool> DeleteExpense(ExpenseDeleteRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<ExpenseDeleteRequest, bool>("api/expense/delete", request));
        }
    }
}
