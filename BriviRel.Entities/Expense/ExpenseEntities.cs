using System;
using System.Collections.Generic;

namespace BriviRel.Entities
{
    /// <summary>The expenses of the company's vehicles (of one vehicle when VehicleID is set) between two days.</summary>
    public class ExpenseRequest
    {
        public int CompanyID { get; set; }

        public long? VehicleID { get; set; }

        public DateTime FromDate { get; set; }

        public DateTime ToDate { get; set; }
    }

    /// <summary>An expense of a vehicle on a day: the sum of its items.</summary>
    public class ExpenseResponse
    {
        public Guid PK_ExpenseID { get; set; }

        public long VehicleID { get; set; }

        public string PrivateCode { get; set; }

        public DateTime ExpenseDate { get; set; }

        public decimal Total { get; set; }
    }

    /// <summary>An item of an expense: its type, cost, receipt photo and where it was paid.</summary>
    public class ExpenseDetailResponse
    {
        public Guid PK_ExpenseDetailID { get; set; }

        public int FK_ExpenseTypeID { get; set; }

        public string Name { get; set; }

        public decimal ExpenseCost { get; set; }

        public string Photo { get; set; }

        public string LandmarkName { get; set; }

        public string OtherAddress { get; set; }
    }

    /// <summary>An expense entered for a vehicle on a day, with its items.</summary>
    public class ExpenseSaveRequest
    {
        public int CompanyID { get; set; }

        public long VehicleID { get; set; }

        public DateTime ExpenseDate { get; set; }

        public Guid UserID { get; set; }

        public List<ExpenseDetailResponse> Details { get; set; }
    }

    /// <summary>An expense to delete, or only its item PK_ExpenseDetailID when set.</summary>
    public class ExpenseDeleteRequest
    {
        public int CompanyID { get; set; }

        public Guid PK_ExpenseID { get; set; }

        public Guid? PK_ExpenseDetailID { get; set; }
    }
}
