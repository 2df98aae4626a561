// Stand-in of the fleet server: the vehicles' expenses (api/expense/*), kept in its own store,
// seeded from expense-seed.json; the items are of the companies' expense types of direction-seed.json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    /// <summary>api/expense/list, detail, save, delete.</summary>
    public static class ExpenseRoutes
    {
        public record ExpenseListRequest(int CompanyID, long? VehicleID, DateTime FromDate, DateTime ToDate);

        public record ExpenseItem(int FK_ExpenseTypeID, decimal ExpenseCost, string Photo, string LandmarkName, string OtherAddress);

        public record ExpenseSaveRequest(int CompanyID, long VehicleID, DateTime ExpenseDate, Guid UserID, List<ExpenseItem> Details);

        public record ExpenseDeleteRequest(int CompanyID, Guid PK_ExpenseID, Guid? PK_ExpenseDetailID);

        public class Expense
        {
            public Guid Id { get; set; }

            public long VehicleId { get; set; }

            public int CompanyId { get; set; }

            public int DaysAgo { get; set; }

            public DateTime Date { get; set; }

            public List<Detail> Details { get; set; } = new List<Detail>();
        }

        public class Detail
        {
            public Guid Id { get; set; }

            public int TypeId { get; set; }

            public decimal Cost { get; set; }

            public string Photo { get; set; }

            public string LandmarkName { get; set; }

            public string OtherAddress { get; set; }
        }

        public class ExpenseStore
        {
            public List<Expense> Expenses { get; set; } = new List<Expense>();
        }

        public static ExpenseStore Load()
        {
            using var stream = typeof(ExpenseRoutes).Assembly.GetManifestResourceStream("ApiServer.expense-seed.json");
            var store = JsonSerializer.Deserialize<ExpenseStore>(stream, new JsonSerializerOptions(JsonSerializerDefaults.Web));
            store.Expenses.ForEach(x => x.Date = DateTime.Today.AddDays(-x.DaysAgo));
            return store;
        }

        public static void Map(WebApplication app, VehicleManagementStore vehicles, DirectionRoutes.DirectionSeed types, ExpenseStore store)
        {
            // The expenses of the days from FromDate to ToDate, newest first, each with the sum of its items.
            app.MapPost("/api/expense/list", (ExpenseListRequest request) =>
            {
                lock (store)
                {
                    return store.Expenses
                        .Where(x => x.CompanyId == request.CompanyID && (request.VehicleID == null || x.VehicleId == request.VehicleID)
                            && x.Date >= request.FromDate.Date && x.Date < request.ToDate.Date.AddDays(1))
                        .OrderByDescending(x => x.Date)
                        .Select(x => new { PK_ExpenseID = x.Id, VehicleID = x.VehicleId, PrivateCode = PrivateCode(vehicles, x.VehicleId), ExpenseDate = x.Date, Total = x.Details.Sum(d => d.Cost) })
                        .ToList();
                }
            });

            app.MapGet("/api/expense/detail", (int companyId, Guid expenseId) =>
            {
                lock (store)
                {
                    return store.Expenses.FirstOrDefault(x => x.Id == expenseId && x.CompanyId == companyId)?.Details
                        .Select(d => new
                        {
                            PK_ExpenseDetailID = d.Id,
                            FK_ExpenseTypeID = d.TypeId,
                            Name = types.ExpensesTypes.FirstOrDefault(t => t.Id == d.TypeId && t.CompanyId == companyId)?.Name,
                            ExpenseCost = d.Cost,
                            d.Photo,
                            d.LandmarkName,
                            d.OtherAddress
                        })
                        .ToList();
                }
            });

            // Kept when the vehicle is the company's and it has items, each of a type of the company and a cost.
            app.MapPost("/api/expense/save", (ExpenseSaveRequest request) =>
            {
                if (PrivateCode(vehicles, request.VehicleID, request.CompanyID) == null || request.Details == null || request.Details.Count == 0
                    || request.Details.Any(d => d.ExpenseCost <= 0 || !types.ExpensesTypes.Any(t => t.Id == d.FK_ExpenseTypeID && t.CompanyId == request.CompanyID)))
                {
                    return false;
                }
                lock (store)
                {
                    store.Expenses.Add(new Expense
                    {
                        Id = Guid.NewGuid(),
                        VehicleId = request.VehicleID,
                        CompanyId = request.CompanyID,
                        Date = request.ExpenseDate.Date,
                        Details = request.Details.Select(d => new Detail { Id = Guid.NewGuid(), TypeId = d.FK_ExpenseTypeID, Cost = d.ExpenseCost, Photo = d.Photo, LandmarkName = d.LandmarkName, OtherAddress = d.OtherAddress }).ToList()
                    });
                    return true;
                }
            });

            // Deletes the expense, or only its item when one is named; an expense left with no item is gone too.
            app.MapPost("/api/expense/delete", (ExpenseDeleteRequest request) =>
            {
                lock (store)
                {
                    var expense = store.Expenses.FirstOrDefault(x => x.Id == request.PK_ExpenseID && x.CompanyId == request.CompanyID);
                    if (expense == null || (request.PK_ExpenseDetailID != null && expense.Details.RemoveAll(d => d.Id == request.PK_ExpenseDetailID) == 0))
                    {
                        return false;
                    }
                    if (request.PK_ExpenseDetailID == null || expense.Details.Count == 0)
                    {
                        store.Expenses.Remove(expense);
                    }
                    return true;
                }
            });
        }

        private static string PrivateCode(VehicleManagementStore vehicles, long vehicleId, int? companyId = null)
        {
            lock (vehicles)
            {
                return vehicles.Vehicles.FirstOrDefault(v => v.VehicleId == vehicleId && (companyId == null || v.CompanyId == companyId))?.PrivateCode;
            }
        }
    }
}
