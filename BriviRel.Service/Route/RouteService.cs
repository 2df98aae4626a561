/*
 * Fetches a vehicle's route by GET, with the company, the vehicle and both ends of the period in
 * the query, through TryCallAsync.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The routes through the API.</summary>
    public class RouteService : ServiceBase, IRouteService
    {
        public Task<List<RoutePoint>> GetHistoryRoute(int companyId, long vehicleId, DateTime fromDate, DateTime toDate)
        {
            // Both dates are written as year-month-day, T, then hour:minute:second, with no zone
            // or fraction of a second.
            var uri = $"api/route/history?companyId={companyId}&vehicleId={vehicleId}&fromDate={fromDate:yyyy-MM-ddTHH:mm:ss}&toDate={toDate:yyyy-MM-ddTHH:mm:ss}";
            return TryCallAsync(() => RequestProvider.GetAsync<List<RoutePoint>>(uri));
        }
    }
}
