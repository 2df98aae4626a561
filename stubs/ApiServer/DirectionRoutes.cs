// Stand-in of the fleet server: directions. A route between two points is the straight way between
// them, in steps of about 500 m; a vehicle's route is the positions it reported in the time span.
// Either gets its length, its roads (the named places its points are at), the toll stations it
// passes (within 1 km) with their fee for the vehicle type's toll class, and the fuel norm and price
// (direction-seed.json). The place search answers from the store's named places; bookmarks are kept.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    /// <summary>api/direction/*.</summary>
    public static class DirectionRoutes
    {
        public class GeoPoint
        {
            public double Lat { get; set; }

            public double Lng { get; set; }
        }

        public class Landmark
        {
            public int PK_LandmarkID { get; set; }

            public int CompanyId { get; set; }

            public string Name { get; set; }

            public double Latitude { get; set; }

            public double Longitude { get; set; }

            public int? Radius { get; set; }

            public bool IsLandmarkManagement { get; set; }
        }

        public class TollStation
        {
            public string Name { get; set; }

            public double Lat { get; set; }

            public double Lng { get; set; }

            public Dictionary<string, double> Fees { get; set; } = new Dictionary<string, double>();
        }

        public class VehicleType
        {
            public int Id { get; set; }

            public string Name { get; set; }

            public string IconType { get; set; }

            public int BotTypeCode { get; set; }
        }

        public class ExpensesType
        {
            public int Id { get; set; }

            public int CompanyId { get; set; }

            public string Name { get; set; }
        }

        public class Bookmark
        {
            public int Id { get; set; }

            public Guid FK_UserID { get; set; }

            public double Latitude { get; set; }

            public double Longtitude { get; set; }

            public string AddressName { get; set; }
        }

        public class DirectionSeed
        {
            public List<Landmark> Landmarks { get; set; } = new List<Landmark>();

            public List<TollStation> TollStations { get; set; } = new List<TollStation>();

            public List<VehicleType> VehicleTypes { get; set; } = new List<VehicleType>();

            public Dictionary<string, double> FuelNorms { get; set; } = new Dictionary<string, double>();

            public double FuelPrice { get; set; }

            public List<ExpensesType> ExpensesTypes { get; set; } = new List<ExpensesType>();

            public List<Bookmark> Bookmarks { get; set; } = new List<Bookmark>();
        }

        public record ByPointRequest(int CompanyID, GeoPoint From, GeoPoint To, int BOTTypeCode);

        public record ByRouteRequest(long VehicleId, int CompanyID, DateTime StartDate, DateTime EndDate, int BOTTypeCode);

        public record SearchRequest(string Keyword);

        public static DirectionSeed Load()
        {
            using var stream = typeof(DirectionRoutes).Assembly.GetManifestResourceStream("ApiServer.direction-seed.json");
            return JsonSerializer.Deserialize<DirectionSeed>(stream, new JsonSerializerOptions(JsonSerializerDefaults.Web));
        }

        public static void Map(WebApplication app, FleetStore store, VehicleManagementStore vehicles, DirectionSeed seed)
        {
            app.MapPost("/api/direction/bypoint", (ByPointRequest request) =>
            {
                var points = new List<GeoPoint> { request.From };
                var steps = (int)Math.Ceiling(Meters(request.From, request.To) / 500);
                for (var i = 1; i < steps; i++)
                {
                    points.Add(new GeoPoint { Lat = request.From.Lat + (request.To.Lat - request.From.Lat) * i / steps, Lng = request.From.Lng + (request.To.Lng - request.From.Lng) * i / steps });
                }
                points.Add(request.To);
                lock (store)
                {
                    return Route(store, seed, points, request.BOTTypeCode);
                }
            });

            // The vehicle's positions in the span, oldest first, then its last one; none for another company's vehicle.
            app.MapPost("/api/direction/byroute", (ByRouteRequest request) =>
            {
                List<GeoPoint> points;
                lock (vehicles)
                {
                    var vehicle = vehicles.Vehicles.FirstOrDefault(x => x.VehicleId == request.VehicleId && x.CompanyId == request.CompanyID);
                    if (vehicle == null)
                    {
                        return Route(store, seed, new List<GeoPoint>(), request.BOTTypeCode);
                    }
                    points = vehicles.RouteHistory.Where(x => x.VehicleId == vehicle.VehicleId && x.Time < vehicle.VehicleTime)
                        .Append(new RouteRoutes.RoutePoint { Time = vehicle.VehicleTime, Lat = vehicle.Lat, Lng = vehicle.Lng })
                        .Where(x => x.Time >= request.StartDate && x.Time <= request.EndDate)
                        .OrderBy(x => x.Time)
                        .Select(x => new GeoPoint { Lat = x.Lat, Lng = x.Lng })
                        .ToList();
                }
                lock (store)
                {
                    return Route(store, seed, points, request.BOTTypeCode);
                }
            });

            // The named places whose address holds the keyword, accents and case aside; none for an empty keyword.
            app.MapPost("/api/direction/findaddress", (SearchRequest request) =>
            {
                if (string.IsNullOrWhiteSpace(request.Keyword))
                {
                    return new List<object>();
                }
                lock (store)
                {
                    return store.Places.Where(x => Plain(x.Address).Contains(Plain(request.Keyword.Trim())))
                        .Select(x => (object)new { x.Lat, x.Lng, RoadName = x.Address, x.Address })
                        .ToList();
                }
            });

            app.MapGet("/api/direction/bookmarks", (Guid userId) =>
            {
                lock (seed)
                {
                    return seed.Bookmarks.Where(x => x.FK_UserID == userId).ToList();
                }
            });

            // A place already bookmarked at the point is kept once.
            app.MapPost("/api/direction/bookmarks/add", (Bookmark bookmark) =>
            {
                lock (seed)
                {
                    if (!seed.Bookmarks.Any(x => Same(x, bookmark)))
                    {
                        bookmark.Id = seed.Bookmarks.Select(x => x.Id).DefaultIfEmpty().Max() + 1;
                        seed.Bookmarks.Add(bookmark);
                    }
                    return true;
                }
            });

            app.MapPost("/api/direction/bookmarks/delete", (Bookmark bookmark) =>
            {
                lock (seed)
                {
                    return seed.Bookmarks.RemoveAll(x => Same(x, bookmark)) > 0;
                }
            });

            app.MapGet("/api/direction/landmarks", (int companyId) => seed.Landmarks.Where(x => x.CompanyId == companyId).ToList());

            app.MapGet("/api/direction/vehicletypes", () => seed.VehicleTypes);

            app.MapGet("/api/direction/expensestypes", (int companyId) => seed.ExpensesTypes.Where(x => x.CompanyId == companyId).ToList());
        }

        /// <summary>The route through the points: length, roads, toll stations passed and the fuel figures of the toll class (the first class for none).</summary>
        private static object Route(FleetStore store, DirectionSeed seed, List<GeoPoint> points, int botTypeCode)
        {
            var typeCode = seed.FuelNorms.ContainsKey(botTypeCode.ToString(CultureInfo.InvariantCulture)) ? botTypeCode.ToString(CultureInfo.InvariantCulture) : seed.FuelNorms.Keys.First();
            var segments = points.Select((x, i) => new { Name = store.AddressAt(x.Lat, x.Lng), Distance = i + 1 < points.Count ? (int)Math.Round(Meters(x, points[i + 1])) : 0 }).ToList();
            var tolls = seed.TollStations.Where(t => points.Any(x => Meters(x, new GeoPoint { Lat = t.Lat, Lng = t.Lng }) <= 1000))
                .Select(t =>
                {
                    var gate = new { t.Name, Geo = new GeoPoint { Lat = t.Lat, Lng = t.Lng } };
                    return new { t.Name, Start = gate, End = (object)null, Tolls = t.Fees.TryGetValue(typeCode, out var fee) ? fee : 0 };
                })
                .ToList();
            return new
            {
                From = points.FirstOrDefault(),
                To = points.LastOrDefault(),
                Points = points,
                Distance = segments.Sum(x => x.Distance),
                Segments = segments,
                TollList = tolls,
                DefaulConstantNorms = seed.FuelNorms[typeCode],
                DefaulFuelPrice = seed.FuelPrice
            };
        }

        private static bool Same(Bookmark a, Bookmark b)
        {
            return a.FK_UserID == b.FK_UserID && Math.Abs(a.Latitude - b.Latitude) < 1e-6 && Math.Abs(a.Longtitude - b.Longtitude) < 1e-6;
        }

        /// <summary>Metres between two points (haversine).</summary>
        private static double Meters(GeoPoint a, GeoPoint b)
        {
            const double radius = 6371000;
            double Rad(double x) => x * Math.PI / 180;
            var h = Math.Pow(Math.Sin(Rad(b.Lat - a.Lat) / 2), 2) + Math.Cos(Rad(a.Lat)) * Math.Cos(Rad(b.Lat)) * Math.Pow(Math.Sin(Rad(b.Lng - a.Lng) / 2), 2);
            return 2 * radius * Math.Asin(Math.Sqrt(h));
        }

        /// <summary>The text in lower case without accents (đ as d).</summary>
        private static string Plain(string text)
        {
            var decomposed = (text ?? string.Empty).ToLowerInvariant().Replace('đ', 'd').Normalize(NormalizationForm.FormD);
            return new string(decomposed.Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark).ToArray());
        }
    }
}
