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

        /// <summary>The images of a stopped car that the map data of this version (area) draws; the info box shows the first.</summary>
        List<string> GetGetImageCarStopByAreaId(int dataVersionId);
        /// <summary>The addresses of the points, in their order; null when the server gave no answer.</summary>
        Task<List<string>> GetListAddressByListLatLng(List<GeocodeRequest> points);
    }
}
