using System.Threading.Tasks;

namespace BriviRel.Service
{
    /// <summary>Addresses of places.</summary>
    public interface IGeocodeService
    {
        /// <summary>The address at a point; null when the server gave no answer.</summary>
        Task<string> GetAddressByLatLng(int companyId, string lat, string lng);
    }
}
