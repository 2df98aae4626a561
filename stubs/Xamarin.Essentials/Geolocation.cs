// Stand-in for Xamarin.Essentials.Geolocation / Location (the served package throws off a phone):
// this machine has no location provider, so no position is known (null), unless BRIVIREL_LOCATION
// ("lat,lng", invariant numbers) gives the phone's position, as a phone's simulated location does.
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Geolocation
    {
        public static Task<Location> GetLocationAsync()
        {
            var parts = (Environment.GetEnvironmentVariable("BRIVIREL_LOCATION") ?? string.Empty).Split(',');
            if (parts.Length == 2
                && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var latitude)
                && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var longitude))
            {
                return Task.FromResult(new Location(latitude, longitude));
            }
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
