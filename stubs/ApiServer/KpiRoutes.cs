// Stand-in of the fleet server: the drivers' KPI, computed from the drivers' trips and driving
// behaviour events of kpi-seed.json (their days counted back from the server's start).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ApiServer
{
    /// <summary>The drivers, the criteria they are scored on, their trips and behaviour events.</summary>
    public class KpiStore
    {
        public List<KpiDriver> Drivers { get; set; } = new List<KpiDriver>();

        public List<KpiCriterion> Criteria { get; set; } = new List<KpiCriterion>();

        public List<KpiTutorial> Tutorials { get; set; } = new List<KpiTutorial>();

        public List<KpiTrip> Trips { get; set; } = new List<KpiTrip>();

        public List<KpiEvent> Events { get; set; } = new List<KpiEvent>();

        public static KpiStore Load()
        {
            using var stream = typeof(KpiStore).Assembly.GetManifestResourceStream("ApiServer.kpi-seed.json");
            return JsonSerializer.Deserialize<KpiStore>(stream, new JsonSerializerOptions(JsonSerializerDefaults.Web));
        }
    }

    public class KpiDriver
    {
        public int DriverId { get; set; }

        public int CompanyId { get; set; }

        public string Name { get; set; }

        /// <summary>The user signed in as this driver, if any.</summary>
        public string UserName { get; set; }

        /// <summary>The vehicle the driver drives, whose alerts are the driver's.</summary>
        public long VehicleId { get; set; }
    }

    /// <summary>A driving tip; its recording is served at api/kpidriver/sound.</summary>
    public class KpiTutorial
    {
        public Dictionary<string, string> Names { get; set; } = new Dictionary<string, string>();

        public Dictionary<string, string> Descriptions { get; set; } = new Dictionary<string, string>();
    }

    /// <summary>A behaviour scored per 100 km: reaching limits[i] events per 100 km drops the rank order to i + 1 (0 best, 5 worst).</summary>
    public class KpiCriterion
    {
        public int Id { get; set; }

        /// <summary>1 safe driving, 2 economical driving.</summary>
        public int TypeId { get; set; }

        public Dictionary<string, string> Names { get; set; } = new Dictionary<string, string>();

        public List<double> Limits { get; set; } = new List<double>();

        /// <summary>The rank order the company sets as its standard.</summary>
        public int StandardOrder { get; set; }
    }

    public class KpiTrip
    {
        public int DriverId { get; set; }

        public int DaysAgo { get; set; }

        public double Km { get; set; }
    }

    public class KpiEvent
    {
        public int DriverId { get; set; }

        public int DaysAgo { get; set; }

        public int CriterionId { get; set; }

        public int Count { get; set; }
    }

    /// <summary>api/kpidriver/*.</summary>
    public static class KpiRoutes
    {
        public record PointMeRequest(string FromDate, string ToDate, int LanguageId, Guid UserID, int DriverID);

        public record DayRequest(int DriverID, string FromDate, string ToDate, int LanguageID);

        public record GeneralRequest(string FromDate, string ToDate, int LanguageID, Guid UserID);

        public record AlertRequest(Guid UserID, int CompanyID, int DriverId);

        public record AlertCountRequest(Guid UserID, int CompanyID, int DriverID);

        public record RankRequest(int CompanyID, DateTime FromDate, DateTime ToDate);

        private static readonly string[][] RankNames =
        {
            new[] { "Xuất sắc", "Excellent" },
            new[] { "Rất tốt", "Very good" },
            new[] { "Tốt", "Good" },
            new[] { "Trung bình", "Average" },
            new[] { "Kém", "Bad" },
            new[] { "Ngoài thang", "Out of scale" }
        };

        public static void Map(WebApplication app, FleetStore fleet, KpiStore store)
        {
            var today = DateTime.Today;

            // The driver's scores of the period and of each of its days with trips; a user who is
            // no driver gets no answer (null), a period with no trips empty ranks and no days.
            app.MapPost("/api/kpidriver/pointme", (PointMeRequest request) =>
            {
                var driver = FindDriver(fleet, store, request.DriverID, request.UserID);
                if (driver == null)
                {
                    return null;
                }
                var language = request.LanguageId == 1 ? 0 : 1;
                var from = ParseDay(request.FromDate);
                var to = ParseDay(request.ToDate);
                var days = Days(store, driver.DriverId, today, from, to).ToList();
                var response = new Dictionary<string, object>
                {
                    ["DriverId"] = driver.DriverId,
                    ["DriverName"] = driver.Name,
                    ["Datas"] = days.Select(day => new
                    {
                        Date = day,
                        RankScore = Score(store, driver.DriverId, today, day, day, null),
                        SafeScore = Score(store, driver.DriverId, today, day, day, 1),
                        EcoScore = Score(store, driver.DriverId, today, day, day, 2),
                        SummaryRankName = RankName(Score(store, driver.DriverId, today, day, day, null), language)
                    }).ToList()
                };
                if (days.Count > 0)
                {
                    var score = Math.Round(days.Average(day => Score(store, driver.DriverId, today, day, day, null)), 1);
                    var safe = Math.Round(days.Average(day => Score(store, driver.DriverId, today, day, day, 1)), 1);
                    var eco = Math.Round(days.Average(day => Score(store, driver.DriverId, today, day, day, 2)), 1);
                    response["RankScore"] = score;
                    response["SummaryRankName"] = RankName(score, language);
                    response["SafeScore"] = safe;
                    response["SafeRankName"] = RankName(safe, language);
                    response["EcoScore"] = eco;
                    response["EcoRankName"] = RankName(eco, language);
                }
                return response;
            });

            // The driver's scores of the days asked, by criterion and by type; with no trips, no
            // score, no rank and no criteria.
            app.MapPost("/api/kpidriver/byday", (DayRequest request) =>
            {
                var language = request.LanguageID == 1 ? 0 : 1;
                var from = ParseDay(request.FromDate);
                var to = ParseDay(request.ToDate);
                if (!Days(store, request.DriverID, today, from, to).Any())
                {
                    return (object)new { TotalScore = (string)null, TotalRank = (string)null, EvaluationsByType = new List<object>() };
                }
                var km = store.Trips.Where(x => x.DriverId == request.DriverID && today.AddDays(-x.DaysAgo) >= from && today.AddDays(-x.DaysAgo) <= to).Sum(x => x.Km);
                var score = Score(store, request.DriverID, today, from, to, null);
                return (object)new
                {
                    TotalScore = score.ToString(CultureInfo.InvariantCulture),
                    TotalRank = RankName(score, language),
                    EvaluationsByType = store.Criteria.GroupBy(x => x.TypeId).Select(type => (object)new
                    {
                        TypeId = type.Key,
                        TotalScore = Score(store, request.DriverID, today, from, to, type.Key).ToString(CultureInfo.InvariantCulture),
                        TotalRank = RankName(Score(store, request.DriverID, today, from, to, type.Key), language),
                        Evaluations = type.Select(criterion =>
                        {
                            var order = Order(store, criterion, request.DriverID, today, from, to);
                            var count = store.Events.Where(x => x.DriverId == request.DriverID && x.CriterionId == criterion.Id && today.AddDays(-x.DaysAgo) >= from && today.AddDays(-x.DaysAgo) <= to).Sum(x => x.Count);
                            return new
                            {
                                Name = criterion.Names[language == 0 ? "vi" : "en"],
                                Score = (100 - 20 * order).ToString(CultureInfo.InvariantCulture),
                                NameRank = RankNames[order][language],
                                Comment = language == 0 ? $"{count} lần trên {km} km" : $"{count} times in {km} km",
                                OrderDisPlay = criterion.StandardOrder,
                                OrderDisPlayActual = order
                            };
                        }).ToList()
                    }).ToList()
                };
            });

            // The signed-in user's driver's score of the period and its behaviours counted, most
            // first; a user who is no driver gets no answer, a period with no trips no score.
            app.MapPost("/api/kpidriver/general", (GeneralRequest request) =>
            {
                var driver = FindDriver(fleet, store, 0, request.UserID);
                if (driver == null)
                {
                    return null;
                }
                var language = request.LanguageID == 1 ? 0 : 1;
                var from = ParseDay(request.FromDate);
                var to = ParseDay(request.ToDate);
                bool InPeriod(int daysAgo) => today.AddDays(-daysAgo) >= from && today.AddDays(-daysAgo) <= to;
                var hasTrips = Days(store, driver.DriverId, today, from, to).Any();
                var score = hasTrips ? Score(store, driver.DriverId, today, from, to, null) : 0;
                return new
                {
                    DriverId = driver.DriverId,
                    DriverName = driver.Name,
                    TotalScore = hasTrips ? score.ToString(CultureInfo.InvariantCulture) : null,
                    TotalRank = hasTrips ? RankName(score, language) : null,
                    ViolateInfos = store.Criteria
                        .Select(x => new { Criterion = x, Count = store.Events.Where(e => e.DriverId == driver.DriverId && e.CriterionId == x.Id && InPeriod(e.DaysAgo)).Sum(e => e.Count) })
                        .Where(x => x.Count > 0)
                        .OrderByDescending(x => x.Count)
                        .Select(x => new { Name = x.Criterion.Names[language == 0 ? "vi" : "en"], Value = x.Count, ValueDisplay = (double)x.Count })
                        .ToList()
                };
            });

            // The newest alerts of the vehicle the driver drives.
            app.MapPost("/api/kpidriver/alert", (AlertRequest request) =>
            {
                var driver = store.Drivers.FirstOrDefault(x => x.DriverId == request.DriverId && x.CompanyId == request.CompanyID);
                lock (fleet)
                {
                    return fleet.Alerts.Where(x => driver != null && x.VehicleId == driver.VehicleId)
                        .OrderByDescending(x => x.StartTime)
                        .Take(1)
                        .Select(x => AlertRoutes.ToDetail(fleet, x))
                        .ToList();
                }
            });

            // The unread alerts of the vehicle the driver drives.
            app.MapPost("/api/alert/countdriver", (AlertCountRequest request) =>
            {
                var driver = store.Drivers.FirstOrDefault(x => x.DriverId == request.DriverID && x.CompanyId == request.CompanyID);
                lock (fleet)
                {
                    return fleet.Alerts.Count(x => driver != null && x.VehicleId == driver.VehicleId && !x.IsRead);
                }
            });

            // The driving tips, each with the address of its recording on this server.
            app.MapGet("/api/kpidriver/tutorial", (int languageId, HttpRequest http) =>
            {
                var language = languageId == 1 ? "vi" : "en";
                return store.Tutorials.Select((x, i) => new
                {
                    Name = x.Names[language],
                    Description = x.Descriptions[language],
                    SoundPath = $"{http.Scheme}://{http.Host}/api/kpidriver/sound?index={i}&languageId={languageId}"
                }).ToList();
            });

            // A tip's recording: a short WAV.
            app.MapGet("/api/kpidriver/sound", (int index) =>
            {
                return index < 0 || index >= store.Tutorials.Count ? Results.NotFound() : Results.File(Wav(), "audio/wav");
            });

            // The company's drivers with trips in the period, by the average of their days' scores, best first.
            app.MapPost("/api/kpidriver/rank", (RankRequest request) =>
            {
                return store.Drivers.Where(x => x.CompanyId == request.CompanyID)
                    .Select(x => new { Driver = x, Days = Days(store, x.DriverId, today, request.FromDate.Date, request.ToDate.Date).ToList() })
                    .Where(x => x.Days.Count > 0)
                    .Select(x =>
                    {
                        var score = Math.Round(x.Days.Average(day => Score(store, x.Driver.DriverId, today, day, day, null)), 1);
                        return new { DriverId = x.Driver.DriverId, DriverName = x.Driver.Name, AverageScore = score, AverageRank = RankName(score, 0) };
                    })
                    .OrderByDescending(x => x.AverageScore)
                    .ToList();
            });
        }

        /// <summary>Half a second of silence, 8 kHz, 8 bits, mono.</summary>
        private static byte[] Wav()
        {
            const int samples = 4000;
            using var stream = new System.IO.MemoryStream();
            using var writer = new System.IO.BinaryWriter(stream);
            writer.Write(System.Text.Encoding.ASCII.GetBytes("RIFF"));
            writer.Write(36 + samples);
            writer.Write(System.Text.Encoding.ASCII.GetBytes("WAVEfmt "));
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)1);
            writer.Write(8000);
            writer.Write(8000);
            writer.Write((short)1);
            writer.Write((short)8);
            writer.Write(System.Text.Encoding.ASCII.GetBytes("data"));
            writer.Write(samples);
            writer.Write(Enumerable.Repeat((byte)128, samples).ToArray());
            writer.Flush();
            return stream.ToArray();
        }

        private static KpiDriver FindDriver(FleetStore fleet, KpiStore store, int driverId, Guid userId)
        {
            if (driverId > 0)
            {
                return store.Drivers.FirstOrDefault(x => x.DriverId == driverId);
            }
            User user;
            lock (fleet)
            {
                user = fleet.Users.FirstOrDefault(x => x.UserId == userId);
            }
            return user == null ? null : store.Drivers.FirstOrDefault(x => string.Equals(x.UserName, user.UserName, StringComparison.OrdinalIgnoreCase));
        }

        private static DateTime ParseDay(string day)
        {
            return DateTime.ParseExact(day, "dd/MM/yyyy", CultureInfo.InvariantCulture);
        }

        /// <summary>The driver's days with trips in the period, in order.</summary>
        private static IEnumerable<DateTime> Days(KpiStore store, int driverId, DateTime today, DateTime from, DateTime to)
        {
            return store.Trips.Where(x => x.DriverId == driverId && x.Km > 0)
                .Select(x => today.AddDays(-x.DaysAgo))
                .Where(x => x >= from && x <= to)
                .Distinct()
                .OrderBy(x => x);
        }

        /// <summary>The criterion's rank order (0 best to 5) on the period: the events per 100 km against its limits.</summary>
        internal static int Order(KpiStore store, KpiCriterion criterion, int driverId, DateTime today, DateTime from, DateTime to)
        {
            bool InPeriod(int daysAgo) => today.AddDays(-daysAgo) >= from && today.AddDays(-daysAgo) <= to;
            var km = store.Trips.Where(x => x.DriverId == driverId && InPeriod(x.DaysAgo)).Sum(x => x.Km);
            var count = store.Events.Where(x => x.DriverId == driverId && x.CriterionId == criterion.Id && InPeriod(x.DaysAgo)).Sum(x => x.Count);
            var rate = km > 0 ? count * 100 / km : 0;
            return criterion.Limits.Count(x => rate >= x);
        }

        /// <summary>The score (0 to 100) of the criteria of the type (null: all): 100 less 20 per rank order, averaged.</summary>
        internal static double Score(KpiStore store, int driverId, DateTime today, DateTime from, DateTime to, int? typeId)
        {
            return Math.Round(store.Criteria.Where(x => typeId == null || x.TypeId == typeId)
                .Average(x => 100 - 20 * Order(store, x, driverId, today, from, to)), 1);
        }

        /// <summary>The rank of a score: 90 and more excellent, then very good, good, average, bad from 75, 60, 45, 30, below out of scale.</summary>
        internal static string RankName(double score, int language)
        {
            var order = score >= 90 ? 0 : score >= 75 ? 1 : score >= 60 ? 2 : score >= 45 ? 3 : score >= 30 ? 4 : 5;
            return RankNames[order][language];
        }
    }
}
