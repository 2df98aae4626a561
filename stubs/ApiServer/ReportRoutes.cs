// Stand-in of the fleet server: the trip and vehicle reports, computed from the positions of the
// report store for the company's vehicles and the period asked for.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    /// <summary>api/report/*: activity details and summaries, speeding, stops, signal loss, engine, QCVN 31 speeds, stations, transport business.</summary>
    public static class ReportRoutes
    {
        /// <summary>The filter of every report; the transport-business report also filters its trips.</summary>
        public class ReportRequest
        {
            public int CompanyID { get; set; }

            public List<long> VehicleIDs { get; set; } = new List<long>();

            public DateTime FromDate { get; set; }

            public DateTime ToDate { get; set; }

            public int StartLandmarkID { get; set; }

            public int EndLandmarkID { get; set; }

            public double? MinKm { get; set; }

            public double? MaxKm { get; set; }

            /// <summary>Only trips that end at a station.</summary>
            public bool IsCompleteTrip { get; set; }
        }

        public static void Map(WebApplication app)
        {
            var store = ReportStore.Load();

            void Post(string name, Func<ReportStore, ReportRequest, IEnumerable<object>> report)
            {
                app.MapPost("/api/report/" + name, (ReportRequest request) =>
                {
                    lock (store)
                    {
                        return report(store, request).ToList();
                    }
                });
            }

            Post("activitydetails", ActivityDetails);
            Post("activitysummaries", ActivitySummaries);
            Post("speedovers", SpeedOvers);
            Post("stopparking", StopParking);
            Post("signalloss", SignalLoss);
            Post("machine", Machine);
            Post("qcvn31speed", Qcvn31Speed);
            Post("stationdetails", StationDetails);
            Post("transportbusiness", TransportBusiness);

            app.MapGet("/api/report/landmarks", (int companyId) =>
            {
                lock (store)
                {
                    return store.Stations.Where(s => s.CompanyId == companyId).Select(s => new { Key = s.StationId, Value = s.Name }).ToList();
                }
            });
        }

        private static List<Track> Tracks(ReportStore store, ReportRequest request)
        {
            return store.Tracks(request.CompanyID, request.VehicleIDs, request.FromDate, request.ToDate);
        }

        /// <summary>Numbers the rows from 1 in OrderNumber (the client opens a row's detail by it).</summary>
        private static IEnumerable<object> Numbered<T>(IEnumerable<T> rows, Func<T, int, object> row)
        {
            return rows.Select((x, i) => row(x, i + 1));
        }

        private static string Hours(TimeSpan time)
        {
            return $"{(int)time.TotalHours:00}:{time.Minutes:00}";
        }

        private static double Round(double value)
        {
            return Math.Round(value, 2);
        }

        /// <summary>One row per trip: from leaving a stop to the next stop.</summary>
        private static IEnumerable<object> ActivityDetails(ReportStore store, ReportRequest request)
        {
            var trips = Tracks(store, request).SelectMany(t => t.Runs(p => p.Speed > 0).Select(r => (Track: t, Run: r)));
            return Numbered(trips, (x, n) =>
            {
                var km = x.Track.GpsKm(x.Run.Start, x.Run.End);
                return new
                {
                    OrderNumber = n,
                    x.Track.Vehicle.PrivateCode,
                    x.Track.Vehicle.VehiclePlate,
                    NameType = x.Track.Vehicle.VehicleType,
                    Date = x.Run.Start.At.Date,
                    StartTimes = x.Run.Start.At.TimeOfDay,
                    EndTimes = x.Run.End.At.TimeOfDay,
                    StartFuel = x.Run.Start.Fuel,
                    EndFuel = x.Run.End.Fuel,
                    LittersOfGas = Round(x.Run.Start.Fuel - x.Run.End.Fuel),
                    TotalTimes = x.Run.Duration,
                    TotalKm = Round(km),
                    KmOfMechanical = Round(x.Run.End.Km - x.Run.Start.Km),
                    ConstantNorms = x.Track.Vehicle.FuelNorm,
                    Norms = Round(km * x.Track.Vehicle.FuelNorm / 100),
                    StartAddress = x.Run.Start.Address,
                    EndAddress = x.Run.End.Address,
                    DataTypeStr = x.Track.HasGap(x.Run.Start, x.Run.End) ? "Bù dữ liệu" : string.Empty
                };
            });
        }

        /// <summary>One row per vehicle and day: times moving and stopped, distances, stops, air conditioner, speeds.</summary>
        private static IEnumerable<object> ActivitySummaries(ReportStore store, ReportRequest request)
        {
            var days = Tracks(store, request).SelectMany(t => t.Points.GroupBy(p => p.At.Date).Select(d => new Track(t.Vehicle, d.ToList())));
            return Numbered(days, (day, n) =>
            {
                var trips = day.Runs(p => p.Speed > 0);
                var stops = day.Runs(p => p.Speed == 0);
                var moving = TimeSpan.FromTicks(trips.Sum(r => r.Duration.Ticks));
                var km = trips.Sum(r => day.GpsKm(r.Start, r.End));
                return new
                {
                    OrderNumber = n,
                    day.Vehicle.PrivateCode,
                    day.Vehicle.VehiclePlate,
                    NameType = day.Vehicle.VehicleType,
                    JoinFK_Date = day.Points[0].At.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture),
                    JoinStartTimes = day.Points[0].At.ToString("HH:mm", CultureInfo.InvariantCulture),
                    JoinEndTimes = day.Points[^1].At.ToString("HH:mm", CultureInfo.InvariantCulture),
                    JoinActivityTimes = Hours(moving),
                    JoinTotalTimeStops = Hours(TimeSpan.FromTicks(stops.Sum(r => r.Duration.Ticks))),
                    TotalKmGps = Round(km),
                    KmOfMechanical = Round(day.Points[^1].Km - day.Points[0].Km),
                    StopCount = stops.Count(r => r.Start != day.Points[0]),
                    MinutesOfAirConditioningOn = day.MinutesWhere(day.Points, p => p.AirCon),
                    Vmax = day.Points.Max(p => p.Speed),
                    Varg = moving > TimeSpan.Zero ? Round(km / moving.TotalHours) : 0
                };
            });
        }

        /// <summary>One row per run faster than the vehicle's speed limit.</summary>
        private static IEnumerable<object> SpeedOvers(ReportStore store, ReportRequest request)
        {
            var overs = Tracks(store, request).SelectMany(t => t.Runs(p => p.Speed > t.Vehicle.SpeedLimit).Select(r => (Track: t, Run: r)));
            return Numbered(overs, (x, n) => new
            {
                OrderNumber = n,
                x.Track.Vehicle.PrivateCode,
                x.Track.Vehicle.VehiclePlate,
                StartTime = x.Run.Start.At,
                EndTime = x.Run.End.At,
                SpeedOverTotalTime = Hours(x.Run.Duration),
                SpeedOverDistance = Round(x.Track.GpsKm(x.Run.Start, x.Run.End)),
                Vmax = x.Run.Points.Max(p => p.Speed),
                StartAddress = x.Run.Start.Address,
                EndAddress = x.Run.End.Address
            });
        }

        /// <summary>One row per stop: how long, engine and air conditioner while stopped, the load temperature, the driver.</summary>
        private static IEnumerable<object> StopParking(ReportStore store, ReportRequest request)
        {
            var stops = Tracks(store, request).SelectMany(t => t.Runs(p => p.Speed == 0).Select(r => (Track: t, Run: r)));
            return Numbered(stops, (x, n) => new
            {
                OrderNumber = n,
                x.Track.Vehicle.PrivateCode,
                x.Track.Vehicle.VehiclePlate,
                StartTime = x.Run.Start.At,
                EndTime = x.Run.End.At,
                StopParkingTime = x.Run.Duration.ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture),
                TotalTimeStop = x.Run.Duration.TotalMinutes,
                MinutesOfManchineOn = x.Track.MinutesWhere(x.Run.Points, p => p.EngineOn),
                MinutesOfAirConditioningOn = x.Track.MinutesWhere(x.Run.Points, p => p.AirCon),
                x.Run.Start.Temperature,
                x.Track.Vehicle.DriverName,
                x.Track.Vehicle.EmployeeCode,
                x.Track.Vehicle.Phone,
                x.Run.Start.Address
            });
        }

        /// <summary>One row per gap in the positions longer than the signal gap.</summary>
        private static IEnumerable<object> SignalLoss(ReportStore store, ReportRequest request)
        {
            var gaps = Tracks(store, request).SelectMany(t => t.Points
                .Where(p => t.Next(p) is Position next && next.At - p.At > ReportStore.SignalGap)
                .Select(p => (Track: t, From: p, To: t.Next(p))));
            return Numbered(gaps, (x, n) => new
            {
                OrderNumber = n,
                x.Track.Vehicle.PrivateCode,
                x.Track.Vehicle.VehiclePlate,
                StartTime = x.From.At,
                EndTime = x.To.At,
                TotalTimes = x.To.At - x.From.At,
                StartAddress = x.From.Address,
                EndAddress = x.To.Address,
                Status = x.From.Speed > 0 ? "Đang chạy" : "Đang dừng"
            });
        }

        /// <summary>One row per run with the engine on.</summary>
        private static IEnumerable<object> Machine(ReportStore store, ReportRequest request)
        {
            var runs = Tracks(store, request).SelectMany(t => t.Runs(p => p.EngineOn).Select(r => (Track: t, Run: r)));
            return Numbered(runs, (x, n) => new
            {
                OrderNumber = n,
                x.Track.Vehicle.PrivateCode,
                x.Track.Vehicle.VehiclePlate,
                StartTime = x.Run.Start.At,
                EndTime = x.Run.End.At,
                ShowDateDetailSTR = $"{x.Run.Start.At:HH:mm dd/MM/yyyy} - {x.Run.End.At:HH:mm dd/MM/yyyy}",
                NumberMinutesTurn = Hours(x.Run.Duration),
                FuelConsumed = Round(x.Run.Start.Fuel - x.Run.End.Fuel),
                StartAddress = x.Run.Start.Address,
                EndAddress = x.Run.End.Address
            });
        }

        /// <summary>The speed of every position sent (QCVN 31 asks for one a minute; the stand-in has one every ten).</summary>
        private static IEnumerable<object> Qcvn31Speed(ReportStore store, ReportRequest request)
        {
            var points = Tracks(store, request).SelectMany(t => t.Points.Select(p => (Track: t, Point: p)));
            return Numbered(points, (x, n) => new
            {
                OrderNumber = n,
                x.Track.Vehicle.PrivateCode,
                DT = x.Point.At,
                Velocities = x.Point.Speed
            });
        }

        /// <summary>The stays of the vehicles at the company's stations, each from entering a station's circle to leaving it.</summary>
        private static IEnumerable<(Track Track, Station Station, Run Run)> Stays(ReportStore store, ReportRequest request)
        {
            foreach (var track in Tracks(store, request))
            {
                foreach (var stay in track.Points.GroupAdjacent(p => store.StationAt(request.CompanyID, p)).Where(g => g.Key != null))
                {
                    yield return (track, stay.Key, new Run(stay.ToList(), track.Next(stay.Last()) ?? stay.Last()));
                }
            }
        }

        /// <summary>One row per stay at a station: arrival, departure, minutes there.</summary>
        private static IEnumerable<object> StationDetails(ReportStore store, ReportRequest request)
        {
            return Numbered(Stays(store, request), (x, n) => new
            {
                OrderNumber = n,
                RowNumber = n,
                x.Track.Vehicle.VehicleId,
                x.Track.Vehicle.PrivateCode,
                x.Track.Vehicle.VehiclePlate,
                x.Station.Name,
                TimeInStation = x.Run.Start.At,
                TimeOutStation = x.Run.End.At,
                PeriodInOutStation = Hours(x.Run.Duration),
                IsVideoCam = x.Track.Vehicle.HasCamera
            });
        }

        /// <summary>
        /// One row per trip from one station to another: times, distances, fuel against the norm.
        /// Filtered by the departure and arrival stations, the distance, and whether the trip must
        /// end at a station.
        /// </summary>
        private static IEnumerable<object> TransportBusiness(ReportStore store, ReportRequest request)
        {
            var trips = new List<(Track Track, Station From, Station To, Position Start, Position End)>();
            foreach (var stays in Stays(store, request).GroupBy(s => s.Track))
            {
                var list = stays.ToList();
                for (var i = 0; i < list.Count; i++)
                {
                    var start = list[i].Run.End;
                    var arrival = i + 1 < list.Count ? list[i + 1] : default;
                    if (start == list[i].Run.Points[^1] || (arrival.Track == null && request.IsCompleteTrip))
                    {
                        continue;
                    }
                    trips.Add((stays.Key, list[i].Station, arrival.Station, start, arrival.Track == null ? stays.Key.Points[^1] : arrival.Run.Start));
                }
            }
            var rows = trips
                .Select(x => (x.Track, x.From, x.To, x.Start, x.End, Km: x.Track.GpsKm(x.Start, x.End)))
                .Where(x => (request.StartLandmarkID == 0 || x.From.StationId == request.StartLandmarkID)
                    && (request.EndLandmarkID == 0 || x.To?.StationId == request.EndLandmarkID)
                    && (request.MinKm == null || x.Km >= request.MinKm)
                    && (request.MaxKm == null || x.Km <= request.MaxKm));
            return Numbered(rows, (x, n) => new
            {
                OrderNumber = n,
                RowNumber = n,
                x.Track.Vehicle.VehicleId,
                x.Track.Vehicle.PrivateCode,
                x.Track.Vehicle.VehiclePlate,
                Router = x.From.Name + " - " + (x.To?.Name ?? x.End.Address),
                StartAddress = x.From.Address,
                EndAddress = x.To?.Address ?? x.End.Address,
                StartTime = x.Start.At,
                EndTime = x.End.At,
                TotalTime = Hours(x.End.At - x.Start.At),
                TotalKmGps = Round(x.Km),
                KmOfPulseMechanical = Round(x.End.Km - x.Start.Km),
                UseFuel = Round(x.Start.Fuel - x.End.Fuel),
                ConstantNorms = x.Track.Vehicle.FuelNorm,
                Norms = Round(x.Km * x.Track.Vehicle.FuelNorm / 100),
                IsVideoCam = x.Track.Vehicle.HasCamera
            });
        }

        private static IEnumerable<IGrouping<TKey, T>> GroupAdjacent<T, TKey>(this IEnumerable<T> source, Func<T, TKey> key)
        {
            var groups = new List<Group<TKey, T>>();
            foreach (var item in source)
            {
                var k = key(item);
                if (groups.Count == 0 || !Equals(groups[^1].Key, k))
                {
                    groups.Add(new Group<TKey, T>(k));
                }
                groups[^1].Items.Add(item);
            }
            return groups;
        }

        private class Group<TKey, T> : IGrouping<TKey, T>
        {
            public Group(TKey key)
            {
                Key = key;
            }

            public TKey Key { get; }

            public List<T> Items { get; } = new List<T>();

            public IEnumerator<T> GetEnumerator() => Items.GetEnumerator();

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}
