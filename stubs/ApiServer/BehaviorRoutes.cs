// Stand-in of the fleet server: the companies' drivers and the AI cameras' driver-behaviour
// reports, computed from the behaviours seeded in behavior-seed.json (their times counted back
// from today) for the company (by its XN code), the period and the filter asked for.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    /// <summary>api/driver/list, api/aicam/statistics and api/aicam/images.</summary>
    public static class BehaviorRoutes
    {
        public class BehaviorStore
        {
            public List<Driver> Drivers { get; set; } = new List<Driver>();

            public List<BehaviorEvent> Events { get; set; } = new List<BehaviorEvent>();
        }

        public class Driver
        {
            public int Id { get; set; }

            public int CompanyId { get; set; }

            public string EmployeeCode { get; set; }

            public string DisplayName { get; set; }

            public string DriverLicense { get; set; }
        }

        public class BehaviorEvent
        {
            public int CompanyId { get; set; }

            public string Vehicle { get; set; }

            public string DriverLicense { get; set; }

            public int Day { get; set; }

            public string Time { get; set; }

            public int Type { get; set; }

            public int Speed { get; set; }

            public int HeartRate { get; set; }

            public int Channel { get; set; }

            public int FdResult { get; set; }

            public string Address { get; set; }

            /// <summary>Unix seconds.</summary>
            public long At { get; set; }
        }

        /// <summary>The filter of the counts and of the images; none listed, no speed, type 0: all.</summary>
        public record BehaviorRequest(int CustomerId, List<string> Drivers, long StartTime, long EndTime, int EventType, int? SpeedFrom, int? SpeedTo, List<string> Vehicles);

        public static void Map(WebApplication app, FleetStore fleet, TransportStore drivers)
        {
            using var stream = typeof(BehaviorRoutes).Assembly.GetManifestResourceStream("ApiServer.behavior-seed.json");
            var store = JsonSerializer.Deserialize<BehaviorStore>(stream, new JsonSerializerOptions(JsonSerializerDefaults.Web));
            foreach (var e in store.Events)
            {
                e.At = new DateTimeOffset(DateTime.Today.AddDays(e.Day).Add(TimeSpan.Parse(e.Time))).ToUnixTimeSeconds();
            }

            // The drivers the cameras know are the company's drivers too, listed by api/driver/list.
            drivers.Drivers.AddRange(store.Drivers.Select(d => new ApiServer.Driver { Id = d.Id, CompanyId = d.CompanyId, EmployeeCode = d.EmployeeCode, DisplayName = d.DisplayName, DriverLicense = d.DriverLicense }));

            IEnumerable<BehaviorEvent> Find(BehaviorRequest request)
            {
                var company = fleet.Companies.FirstOrDefault(c => c.XnCode == request.CustomerId);
                return store.Events.Where(e => e.CompanyId == company?.CompanyId
                    && e.At >= request.StartTime && e.At <= request.EndTime
                    && (request.EventType == 0 || e.Type == request.EventType)
                    && (request.SpeedFrom == null || e.Speed >= request.SpeedFrom)
                    && (request.SpeedTo == null || e.Speed <= request.SpeedTo)
                    && (request.Vehicles == null || request.Vehicles.Count == 0 || request.Vehicles.Contains(e.Vehicle))
                    && (request.Drivers == null || request.Drivers.Count == 0 || request.Drivers.Contains(e.DriverLicense)))
                    .OrderBy(e => e.At);
            }

            app.MapPost("/api/aicam/statistics", (BehaviorRequest request) => new[]
            {
                new
                {
                    Days = Find(request).GroupBy(e => DateTimeOffset.FromUnixTimeSeconds(e.At).LocalDateTime.ToString("yyyyMMdd")).Select(day => new
                    {
                        Day = day.Key,
                        Vehicles = day.GroupBy(e => e.Vehicle).Select(v => new
                        {
                            Vehicle = v.Key,
                            Behavior = new
                            {
                                Drowsy = v.Count(e => e.Type == 1),
                                Mobile = v.Count(e => e.Type == 2),
                                Distraction = v.Count(e => e.Type == 3),
                                Smoke = v.Count(e => e.Type == 4)
                            }
                        })
                    })
                }
            });

            app.MapPost("/api/aicam/images", (BehaviorRequest request) =>
                Find(request).GroupBy(e => e.Vehicle).Select(v => new
                {
                    Vehicle = v.Key,
                    Images = v.Select(e => new
                    {
                        Image = $"images/aicam/{e.Vehicle}_{e.At}.jpg",
                        Time = e.At,
                        e.Vehicle,
                        DriverName = store.Drivers.FirstOrDefault(d => d.DriverLicense == e.DriverLicense)?.DisplayName,
                        e.Address,
                        e.Speed,
                        e.Channel,
                        e.HeartRate,
                        e.FdResult,
                        Data = new[] { new { e.Type } }
                    })
                }).ToList());
        }
    }
}
