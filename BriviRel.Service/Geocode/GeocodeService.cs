/*
 * Looks up addresses through api/geocode, one point by GET or a list of points by POST, and names
 * stopped-car images locally without a server call.
 */
using System.Collections.Generic;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>Addresses through the API.</summary>
    public class GeocodeService : ServiceBase, IGeocodeService
    {
        public Task<string> GetAddressByLatLng(int companyId, string lat, string lng)
        {
            // Null coordinates become empty parameters, and EscapeDataString percent-encodes the
            // rest so a stray & or space cannot break the query.
            var uri = $"api/geocode/address?companyId={companyId}&lat={Uri.EscapeDataString(lat ?? string.Empty)}&lng={Uri.EscapeDataString(lng ?? string.Empty)}";
            return TryCallAsync(() => RequestProvider.GetAsync<string>(uri));
        }

        public List<string> GetGetImageCarStopByAreaId(int dataVersionId)
        {
            // Always one name: dataVersionId 3 gives ic_car_stop_3.png.
            return new List<string> { $"ic_car_stop_{dataVersionId}.png" };
        }

        public Task<List<string>> GetListAddressByListLatLng(List<GeocodeRequest> points)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<List<GeocodeRequest>, List<string>>("api/geocode/addresses", points));
        }
    }
}
