// Stand-in of the fleet server: the address of a point, from the named places of its store.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ApiServer
{
    /// <summary>api/geocode/*.</summary>
    public static class GeocodeRoutes
    {
        public static void Map(WebApplication app, FleetStore store)
        {
            // The app sends the numbers as its culture writes them: "21.03" or "21,03".
            app.MapGet("/api/geocode/address", (string lat, string lng) =>
            {
                if (!TryParse(lat, out var latitude) || !TryParse(lng, out var longitude))
                {
                    return Results.BadRequest();
                }
                lock (store)
                {
                    return Results.Json(store.AddressAt(latitude, longitude));
                }
            });

            // The addresses of several points at once, in their order.
            app.MapPost("/api/geocode/addresses", (List<GeocodeRequest> points) =>
            {
                lock (store)
                {
                    return points.Select(x => store.AddressAt(x.Lat, x.Lng)).ToList();
                }
            });
        }

        public record GeocodeRequest(double Lat, double Lng);

        private static bool TryParse(string text, out double value)
        {
            return double.TryParse((text ?? string.Empty).Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }
    }
}
