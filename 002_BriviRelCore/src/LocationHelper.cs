using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BriviRel.Core
{
    /// <summary>The phone's position.</summary>
    public static class LocationHelper
    {
        /// <summary>Where the phone is; null when its position is not known.</summary>
        public static Task<Location> GetGpsLocation() => Geolocation.GetLocationAsync();
    }
}
