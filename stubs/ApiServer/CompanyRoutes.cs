// Stand-in of the fleet server: the lookup of the companies a user may switch to.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    /// <summary>api/company/*.</summary>
    public static class CompanyRoutes
    {
        /// <summary>CompanySearchType: 1 the keyword is in a user name of the company, 2 in the company's name.</summary>
        public record SearchCompanyRequest(int CompanyID, Guid UserID, int CompanySearchType, int PageIndex, int PageSize, string SearchKeyword, int UserType);

        public static void Map(WebApplication app, FleetStore store)
        {
            // The user's company and the companies under it, that match the keyword, a page of them.
            app.MapPost("/api/company/searchbykeyword", (SearchCompanyRequest request) =>
            {
                lock (store)
                {
                    var keyword = request.SearchKeyword?.Trim() ?? "";
                    bool Matches(string text) => text != null && text.Contains(keyword, StringComparison.OrdinalIgnoreCase);
                    var reachable = new List<Company>();
                    var next = store.Companies.Where(x => x.CompanyId == request.CompanyID).ToList();
                    while (next.Count > 0)
                    {
                        reachable.AddRange(next);
                        next = store.Companies.Where(x => next.Any(p => p.CompanyId == x.ParentCompanyId) && !reachable.Contains(x)).ToList();
                    }
                    return reachable
                        .Where(x => keyword.Length == 0
                                    || (request.CompanySearchType == 2 ? Matches(x.Name) : store.Users.Any(u => u.CompanyId == x.CompanyId && Matches(u.UserName))))
                        .Skip(Math.Max(request.PageIndex - 1, 0) * request.PageSize)
                        .Take(request.PageSize)
                        .Select(x =>
                        {
                            var user = store.Users.FirstOrDefault(u => u.CompanyId == x.CompanyId);
                            return new
                            {
                                FK_CompanyID = x.CompanyId,
                                CompanyName = x.Name,
                                UserId = user?.UserId ?? request.UserID,
                                XNCode = x.XnCode,
                                UserType = user?.UserType ?? request.UserType,
                                x.CompanyType,
                                ParentCompanyID = x.ParentCompanyId
                            };
                        })
                        .ToList();
                }
            });
        }
    }
}
