using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The routes the vehicles went.</summary>
    public interface IRouteService
    {
        /// <summary>The vehicle's points from fromDate to toDate, oldest first; null when the server gave no answer.</summary>
        Task<List<RoutePoint>> GetHistoryRoute(int companyId, long vehicleId, DateTime fromDate, DateTime toDate);
    }
}
