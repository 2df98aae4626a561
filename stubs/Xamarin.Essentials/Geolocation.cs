// Stand-in for Xamarin.Essentials.Geolocation / Location (the served package throws off a phone):
// this machine has no location provider, so no position is known (null).
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Geolocation
    {
        public static Task<Location> GetLocationAsync()
        {
            return Task.FromResult<Location>(null);
        }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }
}
