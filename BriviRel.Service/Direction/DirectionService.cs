/*
 * Maps each direction query to an API path. Route, address-search and bookmark-change requests are
 * posted as objects, while bookmarks, landmarks, vehicle types and expense types are read by GET
 * with ids in the query string. Every list lookup hands TryCallAsync an empty list to fall back
 * on, so those callers get an empty list instead of null. The two route lookups and the bool calls
 * pass nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>Directions through the API.</summary>
    public class DirectionService : ServiceBase, IDirectionService
    {
        public Task<DirectionRouteResponse> GetListDirectionRouteByPoint(DirectionRouteByPointRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<DirectionRouteByPointRequest, DirectionRouteResponse>("api/direction/bypoint", request));
        }

        public Task<DirectionRouteResponse> GetListDirectionRouteByRoute(DirectionRouteByRouteRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<DirectionRouteByRouteRequest, DirectionRouteResponse>("api/direction/byroute", request));
        }

        public Task<List<LocationSearchResponse>> FindAddress(LocationSearchRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<LocationSearchRequest, List<LocationSearchResponse>>("api/direction/findaddress", request), new List<LocationSearchResponse>());
        }

        public Task<List<BookmarkLocationResponse>> GetListBookmarkLocation(Guid userId)
        {
            // The Guid goes into the query in its default hyphenated 36-character form, which
            // needs no escaping.
            return TryCallAsync(() => RequestProvider.GetAsync<List<BookmarkLocationResponse>>($"api/direction/bookmarks?userId={userId}"), new List<BookmarkLocationResponse>());
        }

        public Task<bool> AddBookmarkLocation(BookmarkLocationResponse location)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<BookmarkLocationResponse, bool>("api/direction/bookmarks/add", location));
        }

        /// <summary>
        /// Posts the whole bookmark object, the same type that the add posts, so the point inside
        /// it tells the server which bookmark goes.
        /// </summary>
        public Task<bool> DeleteBookmarkLocation(BookmarkLocationResponse location)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<BookmarkLocationResponse, bool>("api/direction/bookmarks/delete", location));
        }

        public Task<List<LandmarkLocationResponse>> GetListLandmarkByCompany(int companyId)
        {
            return TryCallAsync(() => RequestProvider.GetAsync<List<LandmarkLocationResponse>>($"api/direction/landmarks?companyId={companyId}"), new List<LandmarkLocationResponse>());
        }

        public Task<List<VehicleTypeResponse>> GetListVehicleType()
        {
            return TryCallAsync(() => RequestProvider.GetAsync<List<VehicleTypeResponse>>("api/direction/vehicletypes"), new List<VehicleTypeResponse>());
        }

        public Task<List<ExpensesTypeResponse>> GetListExpensesType(int companyId, int languageId)
        {
            // Ids go in unescaped, since ints need none: companyId 15 and languageId 2 give
            // api/direction/expensestypes?companyId=15&languageId=2.
            return TryCallAsync(() => RequestProvider.GetAsync<List<ExpensesTypeResponse>>($"api/direction/expensestypes?companyId={companyId}&languageId={languageId}"), new List<ExpensesTypeResponse>());
        }
    }
}
