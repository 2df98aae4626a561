// Stand-in of the fleet server: vehicles' papers. It answers the kinds of papers and the history of
// the papers' records of a company's vehicles from paper-seed.json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    /// <summary>api/paper/*.</summary>
    public static class PaperRoutes
    {
        public class PaperStore
        {
            public List<Category> Categories { get; set; } = new List<Category>();

            public List<Paper> Papers { get; set; } = new List<Paper>();
        }

        public class Category
        {
            public int Id { get; set; }
            public Dictionary<string, string> Names { get; set; } = new Dictionary<string, string>();

            public string Name(int languageId) => Names.TryGetValue(languageId == 2 ? "en" : "vi", out var name) ? name : Names.Values.FirstOrDefault();
        }

        public class Paper
        {
            public long VehicleId { get; set; }
            public int CategoryId { get; set; }
            public int IssueDaysAgo { get; set; }
            public int ExpireInDays { get; set; }
            public string UserCreated { get; set; }
            public int CreatedDaysAgo { get; set; }
            public string UserUpdated { get; set; }
            public int? UpdatedDaysAgo { get; set; }
        }

        public record HistoryRequest(int CompanyID, string VehiclePlate, int PaperCategoryId, DateTime FromDate, DateTime ToDate, int LanguageID, int PageIndex, int PageSize);

        public static PaperStore Load()
        {
            using var stream = typeof(PaperRoutes).Assembly.GetManifestResourceStream("ApiServer.paper-seed.json");
            return JsonSerializer.Deserialize<PaperStore>(stream, new JsonSerializerOptions(JsonSerializerDefaults.Web));
        }

        public static void Map(WebApplication app, VehicleManagementStore vehicles, PaperStore store)
        {
            app.MapGet("/api/paper/categories", (int companyId, int languageId) =>
                store.Categories.Select(x => new { PaperCategoryId = x.Id, PaperName = x.Name(languageId) }).ToList());

            app.MapPost("/api/paper/history", (HistoryRequest request) =>
            {
                List<TrackedVehicle> ofCompany;
                lock (vehicles)
                {
                    ofCompany = vehicles.Vehicles.Where(x => x.CompanyId == request.CompanyID).ToList();
                }
                var text = request.VehiclePlate?.Trim() ?? string.Empty;
                var pageSize = request.PageSize > 0 ? request.PageSize : int.MaxValue;
                return store.Papers
                    .Select(p => (Paper: p, Vehicle: ofCompany.FirstOrDefault(v => v.VehicleId == p.VehicleId), Changed: DateTime.Today.AddDays(-(p.UpdatedDaysAgo ?? p.CreatedDaysAgo))))
                    .Where(x => x.Vehicle != null && (text.Length == 0 || x.Vehicle.VehiclePlate.Contains(text, StringComparison.OrdinalIgnoreCase) || x.Vehicle.PrivateCode.Contains(text, StringComparison.OrdinalIgnoreCase)))
                    .Where(x => request.PaperCategoryId == 0 || x.Paper.CategoryId == request.PaperCategoryId)
                    .Where(x => x.Changed >= request.FromDate.Date && x.Changed <= request.ToDate.Date)
                    .OrderByDescending(x => x.Changed)
                    .Skip(Math.Max(request.PageIndex - 1, 0) * (request.PageSize > 0 ? request.PageSize : 0)).Take(pageSize)
                    .Select(x => new
                    {
                        x.Vehicle.VehiclePlate,
                        PaperCategoryName = store.Categories.FirstOrDefault(c => c.Id == x.Paper.CategoryId)?.Name(request.LanguageID),
                        DateOfIssue = DateTime.Today.AddDays(-x.Paper.IssueDaysAgo),
                        ExpireDate = DateTime.Today.AddDays(x.Paper.ExpireInDays),
                        x.Paper.UserCreated,
                        CreatedDate = DateTime.Today.AddDays(-x.Paper.CreatedDaysAgo),
                        x.Paper.UserUpdated,
                        UpdatedDate = x.Paper.UpdatedDaysAgo.HasValue ? DateTime.Today.AddDays(-x.Paper.UpdatedDaysAgo.Value) : (DateTime?)null
                    }).ToList();
            });
        }
    }
}
