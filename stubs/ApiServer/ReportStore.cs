// Stand-in of the fleet server: what the reports are computed from, seeded from report-seed.json:
// the company vehicles, their positions (one every ten minutes while the device sends) and the
// company stations. Seeded days count back from today, so the data is always recent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace ApiServer
{
    /// <summary>The vehicles, positions and stations the reports read; routes lock it while they read it.</summary>
    public class ReportStore
    {
        /// <summary>A gap longer than this between two positions is a loss of signal.</summary>
        public static readonly TimeSpan SignalGap = TimeSpan.FromMinutes(15);

        public List<ReportVehicle> Vehicles { get; set; } = new List<ReportVehicle>();

        public List<Station> Stations { get; set; } = new List<Station>();

        public List<Position> Positions { get; set; } = new List<Position>();

        public static ReportStore Load()
        {
            using var stream = typeof(ReportStore).Assembly.GetManifestResourceStream("ApiServer.report-seed.json");
            var store = JsonSerializer.Deserialize<ReportStore>(stream, new JsonSerializerOptions(JsonSerializerDefaults.Web));
            foreach (var position in store.Positions)
            {
                position.At = DateTime.Today.AddDays(position.Day).Add(TimeSpan.Parse(position.Time));
            }
            return store;
        }

        /// <summary>The company's vehicles asked for (none listed: all), each with its positions in the period, in time order.</summary>
        public List<Track> Tracks(int companyId, IReadOnlyCollection<long> vehicleIds, DateTime from, DateTime to)
        {
            return Vehicles
                .Where(v => v.CompanyId == companyId && (vehicleIds == null || vehicleIds.Count == 0 || vehicleIds.Contains(v.VehicleId)))
                .Select(v => new Track(v, Positions.Where(p => p.VehicleId == v.VehicleId && p.At >= from && p.At <= to).OrderBy(p => p.At).ToList()))
                .Where(t => t.Points.Count > 0)
                .ToList();
        }

        /// <summary>The station whose circle holds the position, if any.</summary>
        public Station StationAt(int companyId, Position position)
        {
            return Stations.FirstOrDefault(s => s.CompanyId == companyId && Track.Km(s.Lat, s.Lng, position.Lat, position.Lng) * 1000 <= s.Radius);
        }
    }

    public class ReportVehicle
    {
        public long VehicleId { get; set; }

        public int CompanyId { get; set; }

        public string PrivateCode { get; set; }

        public string VehiclePlate { get; set; }

        public string VehicleType { get; set; }

        /// <summary>km/h; faster is speeding.</summary>
        public int SpeedLimit { get; set; }

        /// <summary>Litres per 100 km.</summary>
        public double FuelNorm { get; set; }

        public string DriverName { get; set; }

        public string EmployeeCode { get; set; }

        public string Phone { get; set; }

        public bool HasCamera { get; set; }
    }

    public class Station
    {
        public int StationId { get; set; }

        public int CompanyId { get; set; }

        public string Name { get; set; }

        public double Lat { get; set; }

        public double Lng { get; set; }

        /// <summary>Metres.</summary>
        public double Radius { get; set; }

        public string Address { get; set; }
    }

    public class Position
    {
        public long VehicleId { get; set; }

        /// <summary>Days before today (-1: yesterday).</summary>
        public int Day { get; set; }

        /// <summary>Time of day, hh:mm.</summary>
        public string Time { get; set; }

        public DateTime At { get; set; }

        public double Lat { get; set; }

        public double Lng { get; set; }

        /// <summary>km/h.</summary>
        public int Speed { get; set; }

        /// <summary>The odometer (mechanical km).</summary>
        public double Km { get; set; }

        /// <summary>Litres in the tank.</summary>
        public double Fuel { get; set; }

        public bool EngineOn { get; set; }

        public bool AirCon { get; set; }

        public double? Temperature { get; set; }

        public string Address { get; set; }
    }

    /// <summary>A run of positions in one state, from its first position to the first one after it (or its last, at the end of the track).</summary>
    public record Run(List<Position> Points, Position End)
    {
        public Position Start => Points[0];

        public TimeSpan Duration => End.At - Start.At;
    }

    /// <summary>A vehicle's positions in a period, and the runs, distances and gaps found in them.</summary>
    public record Track(ReportVehicle Vehicle, List<Position> Points)
    {
        /// <summary>The runs of consecutive positions in the state (moving, engine on, ...).</summary>
        public List<Run> Runs(Func<Position, bool> state)
        {
            var runs = new List<Run>();
            for (var i = 0; i < Points.Count; i++)
            {
                if (!state(Points[i]))
                {
                    continue;
                }
                var start = i;
                while (i + 1 < Points.Count && state(Points[i + 1]))
                {
                    i++;
                }
                runs.Add(new Run(Points.GetRange(start, i - start + 1), i + 1 < Points.Count ? Points[i + 1] : Points[i]));
            }
            return runs;
        }

        /// <summary>The GPS distance from one position to another, along the positions between.</summary>
        public double GpsKm(Position from, Position to)
        {
            var km = 0.0;
            for (var i = Points.IndexOf(from); i < Points.IndexOf(to); i++)
            {
                km += Km(Points[i].Lat, Points[i].Lng, Points[i + 1].Lat, Points[i + 1].Lng);
            }
            return km;
        }

        /// <summary>Whether the device sent nothing for a while somewhere between the two positions.</summary>
        public bool HasGap(Position from, Position to)
        {
            return Points.Skip(Points.IndexOf(from)).TakeWhile(p => p != to).Any(p => Next(p) is Position next && next.At - p.At > ReportStore.SignalGap);
        }

        /// <summary>Minutes, counted by the steps between positions that start in the given state.</summary>
        public double MinutesWhere(IEnumerable<Position> points, Func<Position, bool> state)
        {
            return points.Where(state).Sum(p => ((Next(p)?.At ?? p.At) - p.At).TotalMinutes);
        }

        public Position Next(Position point)
        {
            var index = Points.IndexOf(point);
            return index + 1 < Points.Count ? Points[index + 1] : null;
        }

        /// <summary>Great-circle distance in km.</summary>
        public static double Km(double lat1, double lng1, double lat2, double lng2)
        {
            const double radius = 6371;
            double Rad(double degrees) => degrees * Math.PI / 180;
            var a = Math.Pow(Math.Sin(Rad(lat2 - lat1) / 2), 2) + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Pow(Math.Sin(Rad(lng2 - lng1) / 2), 2);
            return 2 * radius * Math.Asin(Math.Sqrt(a));
        }
    }
}
