using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>Directions: routes, the places to go from and to, the vehicle types and expenses of the cost estimate.</summary>
    public interface IDirectionService
    {
        /// <summary>The route between two points; null when the server gave no answer.</summary>
        Task<DirectionRouteResponse> GetListDirectionRouteByPoint(DirectionRouteByPointRequest request);

        /// <summary>The route a vehicle went in a time span; null when the server gave no answer.</summary>
        Task<DirectionRouteResponse> GetListDirectionRouteByRoute(DirectionRouteByRouteRequest request);

        /// <summary>The places whose address holds the keyword.</summary>
        Task<List<LocationSearchResponse>> FindAddress(LocationSearchRequest request);

        Task<List<BookmarkLocationResponse>> GetListBookmarkLocation(Guid userId);

        /// <summary>Bookmarks the place for the user; false when the server refused.</summary>
        Task<bool> AddBookmarkLocation(BookmarkLocationResponse location);

        /// <summary>Takes the user's bookmark at the point away; false when the server refused.</summary>
        Task<bool> DeleteBookmarkLocation(BookmarkLocationResponse location);

        Task<List<LandmarkLocationResponse>> GetListLandmarkByCompany(int companyId);

        Task<List<VehicleTypeResponse>> GetListVehicleType();

        Task<List<ExpensesTypeResponse>> GetListExpensesType(int companyId, int languageId);
    }
}
