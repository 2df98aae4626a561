// Stand-in of the fleet server: the fuel and temperature reports, computed from the litres and
// load temperatures of the report store's positions for the company's vehicles and the period.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    /// <summary>api/report/fuel*, pourfuel, chartfuel, temperature*: the fuel summaries, pours and drains, the fuel chart, the temperatures.</summary>
    public static class FuelRoutes
    {
        /// <summary>A step between two positions that changes the tank by this many litres or more is a pour (up) or a drain (down).</summary>
        public const double PourLitres = 5;

        /// <summary>The temperature chart asks for one vehicle by its plate.</summary>
        public class TemperatureChartRequest
        {
            public int CompanyID { get; set; }

            public DateTime FromDate { get; set; }

            public DateTime ToDate { get; set; }

            public string VehiclePlate { get; set; }
        }

        public static void Map(WebApplication app)
        {
            var store = ReportStore.Load();

            void Post(string name, Func<List<Track>, IEnumerable<object>> report)
            {
                app.MapPost("/api/report/" + name, (ReportRoutes.ReportRequest request) =>
                {
                    lock (store)
                    {
                        return report(store.Tracks(request.CompanyID, request.VehicleIDs, request.FromDate, request.ToDate)).ToList();
                    }
                });
            }

            Post("fuelssummaries", tracks => Numbered(tracks.SelectMany(t => t.Points.GroupBy(p => p.At.Date).Select(d => new Track(t.Vehicle, d.ToList()))), Summary));
            Post("fuelssummariestotal", tracks => Numbered(tracks, Summary));
            Post("pourfuel", PourFuel);
            Post("chartfuel", tracks => tracks.SelectMany(t => t.Points).Select(p => (object)new { Time = p.At, NumberOfLiters = p.Fuel, Velocity = p.Speed }));
            Post("temperature", Temperature);

            app.MapPost("/api/report/temperaturechart", (TemperatureChartRequest request) =>
            {
                lock (store)
                {
                    var vehicle = store.Vehicles.FirstOrDefault(v => v.CompanyId == request.CompanyID && Plate(v.VehiclePlate) == Plate(request.VehiclePlate));
                    return vehicle == null ? new List<object>() : store.Tracks(request.CompanyID, new[] { vehicle.VehicleId }, request.FromDate, request.ToDate)
                        .SelectMany(t => t.Points).Where(p => p.Temperature != null)
                        .Select(p => (object)new { Time = p.At, Temperatures = new[] { p.Temperature }, VelocityGPS = p.Speed, p.Km, MachineStatus = p.EngineOn })
                        .ToList();
                }
            });
        }

        /// <summary>A plate as written with or without its separators ("29C-123.45", "29C12345").</summary>
        private static string Plate(string plate) => new string((plate ?? string.Empty).Where(char.IsLetterOrDigit).ToArray());

        private static IEnumerable<object> Numbered(IEnumerable<Track> tracks, Func<Track, int, object> row)
        {
            return tracks.Select((t, i) => row(t, i + 1));
        }

        /// <summary>The steps whose litres change by a pour or a drain: the position after the change, and the litres (+ poured, - drained).</summary>
        private static IEnumerable<(Position At, double Litres)> Changes(Track track)
        {
            return track.Points.Where(p => track.Next(p) != null)
                .Select(p => (At: track.Next(p), Litres: Math.Round(track.Next(p).Fuel - p.Fuel, 2)))
                .Where(x => Math.Abs(x.Litres) >= PourLitres);
        }

        /// <summary>A vehicle's litres over the track: at the start and end, poured, drained, burnt, against its norm.</summary>
        private static object Summary(Track track, int n)
        {
            var changes = Changes(track).ToList();
            var first = track.Points[0];
            var last = track.Points[^1];
            var poured = changes.Where(x => x.Litres > 0).Sum(x => x.Litres);
            var drained = -changes.Where(x => x.Litres < 0).Sum(x => x.Litres);
            var burnt = Math.Round(first.Fuel + poured - drained - last.Fuel, 2);
            var km = track.GpsKm(first, last);
            return new
            {
                OrderNumber = n,
                track.Vehicle.VehicleId,
                track.Vehicle.PrivateCode,
                track.Vehicle.VehiclePlate,
                StartTime = first.At,
                EndTime = last.At,
                FirstLits = first.Fuel,
                LastLits = last.Fuel,
                PourTotal = poured,
                PourCount = changes.Count(x => x.Litres > 0),
                SuckTotal = drained,
                SuckCount = changes.Count(x => x.Litres < 0),
                LiterConsumable = burnt,
                SumLiterConsumable = burnt,
                TotalKmGps = Math.Round(km, 2),
                SumTotalKmGps = Math.Round(km, 2),
                MinuteOfMachineOn = track.MinutesWhere(track.Points, p => p.EngineOn),
                SumMinuteOfMachineOn = track.MinutesWhere(track.Points, p => p.EngineOn),
                SumMinuteOfMachineOnStop = track.MinutesWhere(track.Points, p => p.EngineOn && p.Speed == 0),
                NormsOfGasonline = Math.Round(km * track.Vehicle.FuelNorm / 100, 2),
                SumNormsOfGasonline = Math.Round(km * track.Vehicle.FuelNorm / 100, 2),
                RealNormsOfGasonline = km > 0 ? Math.Round(burnt / km * 100, 2) : 0,
                SumRealNormsOfGasonline = km > 0 ? Math.Round(burnt / km * 100, 2) : 0
            };
        }

        /// <summary>One row per pour or drain.</summary>
        private static IEnumerable<object> PourFuel(List<Track> tracks)
        {
            return tracks.SelectMany(t => Changes(t).Select(x => (Track: t, x.At, x.Litres))).Select((x, i) => (object)new
            {
                OrderNumber = i + 1,
                x.Track.Vehicle.VehicleId,
                x.Track.Vehicle.PrivateCode,
                x.Track.Vehicle.VehiclePlate,
                StartTime = x.At.At,
                ChangingFuel = Math.Abs(x.Litres),
                FuelStatus = x.Litres > 0 ? "Đổ nhiên liệu" : "Hút nhiên liệu",
                CurrentAddress = x.At.Address
            });
        }

        /// <summary>One row per run of positions whose load temperature stays the same, with the km run and its addresses.</summary>
        private static IEnumerable<object> Temperature(List<Track> tracks)
        {
            var runs = new List<(Track Track, Position Start, Position End)>();
            foreach (var track in tracks)
            {
                var points = track.Points.Where(p => p.Temperature != null).ToList();
                for (var i = 0; i < points.Count; i++)
                {
                    var start = points[i];
                    while (i + 1 < points.Count && points[i + 1].Temperature == start.Temperature)
                    {
                        i++;
                    }
                    runs.Add((track, start, i + 1 < points.Count ? points[i + 1] : points[i]));
                }
            }
            return runs.Select((x, i) => (object)new
            {
                OrderNumber = i + 1,
                FK_VehicleID = x.Track.Vehicle.VehicleId,
                x.Track.Vehicle.PrivateCode,
                x.Track.Vehicle.VehiclePlate,
                StartTime = x.Start.At,
                EndTime = x.End.At,
                ShowDateDetailSTR = $"{x.Start.At:HH:mm dd/MM/yyyy} - {x.End.At:HH:mm dd/MM/yyyy}",
                Kilometer = Math.Round(x.Track.GpsKm(x.Start, x.End), 2),
                x.Start.Temperature,
                NumberOfSensors = 1,
                NumberOfSensorsSTR = "1",
                StartAddress = x.Start.Address,
                EndAddress = x.End.Address
            });
        }
    }
}
