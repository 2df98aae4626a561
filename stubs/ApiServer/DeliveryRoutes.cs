// Stand-in of the fleet server: the photos that prove the vehicles' deliveries (api/delivery/*),
// kept in its own store, seeded from delivery-seed.json; the photos sent are kept and served back.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ApiServer
{
    /// <summary>api/delivery/list, modify, delete, and the photos kept, api/delivery/photo/{id}.</summary>
    public static class DeliveryRoutes
    {
        public record DeliveryListRequest(int CompanyID, DateTime FromDate, DateTime ToDate);

        public record DeliveryDeleteRequest(int CompanyID, Guid PK_DeliveryHistoryID, Guid UserID);

        public record DeliveryModifyRequest(Guid PK_DeliveryHistoryID, long FK_VehicleID, int FK_CompanyID, int? FK_LandmarkID, float Latitude, float Longtitude, string Note, Guid UserID, List<string> ListImageBase64, int AppID);

        public class Delivery
        {
            public Guid Id { get; set; }

            public long VehicleId { get; set; }

            public int CompanyId { get; set; }

            public int? LandmarkId { get; set; }

            public float Lat { get; set; }

            public float Lng { get; set; }

            public int DaysAgo { get; set; }

            public DateTime Date { get; set; }

            public string Note { get; set; }

            /// <summary>The ids of the photos kept, in their order.</summary>
            public List<Guid> Photos { get; set; } = new List<Guid>();
        }

        public class DeliveryStore
        {
            public List<Delivery> Deliveries { get; set; } = new List<Delivery>();

            public Dictionary<Guid, byte[]> Photos { get; } = new Dictionary<Guid, byte[]>();
        }

        public static DeliveryStore Load()
        {
            using var stream = typeof(DeliveryRoutes).Assembly.GetManifestResourceStream("ApiServer.delivery-seed.json");
            var store = JsonSerializer.Deserialize<DeliveryStore>(stream, new JsonSerializerOptions(JsonSerializerDefaults.Web));
            foreach (var delivery in store.Deliveries)
            {
                delivery.Date = DateTime.Now.AddDays(-delivery.DaysAgo);
            }
            return store;
        }

        public static void Map(WebApplication app, FleetStore fleet, VehicleManagementStore vehicles, DeliveryStore store)
        {
            // The range is of whole days: from the start of FromDate's day to the end of ToDate's.
            app.MapPost("/api/delivery/list", (DeliveryListRequest request, HttpRequest http) =>
            {
                lock (store)
                {
                    return store.Deliveries
                        .Where(x => x.CompanyId == request.CompanyID && x.Date >= request.FromDate.Date && x.Date < request.ToDate.Date.AddDays(1))
                        .OrderByDescending(x => x.Date)
                        .Select(x => new
                        {
                            PK_DeliveryHistoryID = x.Id,
                            FK_VehicleID = x.VehicleId,
                            FK_CompanyID = x.CompanyId,
                            FK_LandmarkID = x.LandmarkId,
                            Address = Address(fleet, x),
                            Latitude = x.Lat,
                            Longtitude = x.Lng,
                            DeliveryDate = x.Date,
                            x.Note,
                            ListImageUrl = x.Photos.Select(p => $"{http.Scheme}://{http.Host}/api/delivery/photo/{p}").ToList()
                        })
                        .ToList();
                }
            });

            // Adds (empty id) or changes a delivery of a vehicle of the company. A photo is either new
            // (base64) or one of the delivery's kept photos (its address); anything else refuses it.
            app.MapPost("/api/delivery/modify", (DeliveryModifyRequest request) =>
            {
                lock (vehicles)
                {
                    if (!vehicles.Vehicles.Any(v => v.VehicleId == request.FK_VehicleID && v.CompanyId == request.FK_CompanyID))
                    {
                        return false;
                    }
                }
                lock (store)
                {
                    var delivery = request.PK_DeliveryHistoryID == Guid.Empty
                        ? new Delivery { Id = Guid.NewGuid(), CompanyId = request.FK_CompanyID, Date = DateTime.Now }
                        : store.Deliveries.FirstOrDefault(x => x.Id == request.PK_DeliveryHistoryID && x.CompanyId == request.FK_CompanyID);
                    if (delivery == null || request.ListImageBase64 == null || request.ListImageBase64.Count == 0)
                    {
                        return false;
                    }
                    var photos = new List<Guid>();
                    var added = new Dictionary<Guid, byte[]>();
                    foreach (var image in request.ListImageBase64)
                    {
                        var kept = delivery.Photos.FirstOrDefault(p => image.EndsWith("/api/delivery/photo/" + p, StringComparison.OrdinalIgnoreCase));
                        if (kept != Guid.Empty)
                        {
                            photos.Add(kept);
                            continue;
                        }
                        var bytes = new byte[image.Length];
                        if (!Convert.TryFromBase64String(image, bytes, out var length) || length == 0)
                        {
                            return false;
                        }
                        var id = Guid.NewGuid();
                        added[id] = bytes.AsSpan(0, length).ToArray();
                        photos.Add(id);
                    }
                    foreach (var removed in delivery.Photos.Except(photos))
                    {
                        store.Photos.Remove(removed);
                    }
                    foreach (var photo in added)
                    {
                        store.Photos[photo.Key] = photo.Value;
                    }
                    delivery.Photos = photos;
                    delivery.VehicleId = request.FK_VehicleID;
                    delivery.LandmarkId = request.FK_LandmarkID;
                    delivery.Lat = request.Latitude;
                    delivery.Lng = request.Longtitude;
                    delivery.Note = request.Note;
                    if (!store.Deliveries.Contains(delivery))
                    {
                        store.Deliveries.Add(delivery);
                    }
                    return true;
                }
            });

            app.MapPost("/api/delivery/delete", (DeliveryDeleteRequest request) =>
            {
                lock (store)
                {
                    var delivery = store.Deliveries.FirstOrDefault(x => x.Id == request.PK_DeliveryHistoryID && x.CompanyId == request.CompanyID);
                    if (delivery == null)
                    {
                        return false;
                    }
                    store.Deliveries.Remove(delivery);
                    delivery.Photos.ForEach(p => store.Photos.Remove(p));
                    return true;
                }
            });

            app.MapGet("/api/delivery/photo/{id:guid}", (Guid id) =>
            {
                lock (store)
                {
                    return store.Photos.TryGetValue(id, out var bytes) ? Results.File(bytes, "image/jpeg") : Results.NotFound();
                }
            });
        }

        /// <summary>Where the delivery was made: the named place at its point, as the geocoder gives it.</summary>
        private static string Address(FleetStore fleet, Delivery delivery)
        {
            lock (fleet)
            {
                return fleet.AddressAt(delivery.Lat, delivery.Lng);
            }
        }
    }
}
