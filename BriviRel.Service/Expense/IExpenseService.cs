using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The vehicles' expenses: listed, shown item by item, entered, deleted.</summary>
    public interface IExpenseService
    {
        /// <summary>Null when the server gave no answer.</summary>
        Task<List<ExpenseResponse>> GetListExpense(ExpenseRequest request);

        /// <summary>The items of the expense; null when the server gave no answer.</summary>
        Task<List<ExpenseDetailResponse>> GetExpenseDetails(int companyId, Guid expenseId);

        Task<bool> SaveExpense(ExpenseSaveRequest request);

        Task<bool> DeleteExpense(ExpenseDeleteRequest request);
    }
}
