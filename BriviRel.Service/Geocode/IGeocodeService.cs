using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>Addresses of places.</summary>
    public interface IGeocodeService
    {
        /// <summary>The address at a point; null when the server gave no answer.</summary>
        Task<string> GetAddressByLatLng(int companyId, string lat, string lng);

        /// <summary>The addresses of the points, in their order; null when the server gave no answer.</summary>
        Task<List<string>> GetListAddressByListLatLng(List<GeocodeRequest> points);
    }
}
