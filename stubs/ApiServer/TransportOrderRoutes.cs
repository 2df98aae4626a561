// Stand-in of the fleet server: the transport orders (ticket codes), answered from the store seeded
// from transport-order-seed.json: the company's orders, the kinds, routes, employees and vehicles
// a form offers, an order created or changed, and its steps (leave the station, count the
// passengers, replace the ticket, return to the station), each kept in the order's history with
// its photo.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ApiServer
{
    /// <summary>api/transportorder/*.</summary>
    public static class TransportOrderRoutes
    {
        private const int Selling = 1, LeftStation = 2, PassengerCounting = 3, Replaced = 4, ReturnedToStation = 5;

        public record ListRequest(int Fk_CompanyID, Guid UserID, int AppID);

        public record OrderRequest(Guid Pk_TicketCodeId, int Fk_CompanyID, Guid Fk_VehicleID, Guid Fk_RouteID, Guid Fk_TicketCodeTypeID, string TicketCodeNumber,
            DateTime StartTimeSchedule, DateTime EndTimeSchedule, Guid StartLandmarkID, Guid EndLandmarkID, int Direction, List<Guid> ListOfDriver, List<Guid> ListOfSubDriver);

        public record StepCommand(Guid Pk_TicketCodeID, int Fk_CompanyID, string Base64ImageString, int NumberOfPassenger, float Latitude, float Longitude,
            DateTime? StartTimeActual, DateTime? EndTimeActual, string TicketCodeNumber, Guid? Fk_VehicleID, List<Guid> ListOfDriver, List<Guid> ListOfSubDriver);

        public record DeleteRequest(Guid Pk_TicketCodeID, int Fk_CompanyID);

        public record HistoryRequest(Guid Pk_TicketCodeID, int Fk_CompanyID);

        public static void Map(WebApplication app, VehicleManagementStore vehicles, TransportStore transport, TransportOrderStore store)
        {
            app.MapPost("/api/transportorder/list", (ListRequest request) =>
            {
                lock (store)
                {
                    return store.Orders.Where(x => x.CompanyId == request.Fk_CompanyID && x.Status != ReturnedToStation)
                        .OrderBy(x => x.StartTimeSchedule)
                        .Select(x => Response(store, vehicles, transport, x))
                        .ToList();
                }
            });

            app.MapGet("/api/transportorder/tickettypes", () => store.TicketTypes);

            app.MapGet("/api/transportorder/routes", (int companyId) => store.Routes.Where(x => x.CompanyId == companyId).ToList());

            app.MapGet("/api/transportorder/employees", (int companyId) => store.Employees.Where(x => x.CompanyId == companyId).ToList());

            app.MapPost("/api/transportorder/vehicles", (ListRequest request) =>
            {
                lock (vehicles)
                {
                    return vehicles.Vehicles.Where(x => x.CompanyId == request.Fk_CompanyID).OrderBy(x => x.PrivateCode)
                        .Select(x => Vehicle(vehicles, transport, VehicleGuid(x.VehicleId)))
                        .Select(x => new { x.Fk_VehicleID, x.PrivateCode, x.VehiclePlate, x.Seat })
                        .ToList();
                }
            });

            app.MapPost("/api/transportorder/add", (OrderRequest request) => Save(store, vehicles, request, null));

            app.MapPost("/api/transportorder/update", (OrderRequest request) =>
            {
                lock (store)
                {
                    var order = store.Orders.FirstOrDefault(x => x.TicketCodeId == request.Pk_TicketCodeId && x.CompanyId == request.Fk_CompanyID && x.Status == Selling);
                    return order == null ? new { Pk_TicketCodeID = Guid.Empty, Error = "TransportOrder_Message_NotFound" } : Save(store, vehicles, request, order);
                }
            });

            app.MapPost("/api/transportorder/delete", (DeleteRequest request) =>
            {
                lock (store)
                {
                    return store.Orders.RemoveAll(x => x.TicketCodeId == request.Pk_TicketCodeID && x.CompanyId == request.Fk_CompanyID && x.Status == Selling) > 0;
                }
            });

            app.MapPost("/api/transportorder/leavestation", (StepCommand command) =>
                Step(store, command, new[] { Selling }, LeftStation, order => order.StartTimeActual = command.StartTimeActual) == null);

            app.MapPost("/api/transportorder/passengercount", (StepCommand command) =>
                Step(store, command, new[] { LeftStation, PassengerCounting, Replaced }, PassengerCounting, null) == null);

            app.MapPost("/api/transportorder/returntostation", (StepCommand command) =>
                Step(store, command, new[] { LeftStation, PassengerCounting, Replaced }, ReturnedToStation, order => order.EndTimeActual = command.EndTimeActual) == null);

            app.MapPost("/api/transportorder/replace", (StepCommand command) =>
            {
                lock (store)
                {
                    if (store.Orders.Any(x => x.CompanyId == command.Fk_CompanyID && x.TicketCodeId != command.Pk_TicketCodeID
                        && string.Equals(x.TicketCodeNumber, command.TicketCodeNumber?.Trim(), StringComparison.OrdinalIgnoreCase)))
                    {
                        return new { IsSuccess = false, Error = "TransportOrder_Message_TicketCodeExists" };
                    }
                    var error = Step(store, command, new[] { LeftStation, PassengerCounting, Replaced }, Replaced, order =>
                    {
                        order.TicketCodeNumber = command.TicketCodeNumber.Trim();
                        order.VehicleId = VehicleId(command.Fk_VehicleID ?? Guid.Empty);
                        order.DriverIds = command.ListOfDriver ?? new List<Guid>();
                        order.SubDriverIds = command.ListOfSubDriver ?? new List<Guid>();
                    });
                    return new { IsSuccess = error == null, Error = error };
                }
            });

            app.MapPost("/api/transportorder/history", (HistoryRequest request, HttpContext context) =>
            {
                lock (store)
                {
                    return store.History.Where(x => x.TicketCodeId == request.Pk_TicketCodeID && x.CompanyId == request.Fk_CompanyID)
                        .OrderByDescending(x => x.CreatedDate)
                        .Select(x => new
                        {
                            x.TicketCodeNumber,
                            TicketCodeStatus = x.Status,
                            PrivateCode = vehicles.Vehicles.FirstOrDefault(v => v.VehicleId == x.VehicleId)?.PrivateCode,
                            x.NumberOfPassenger,
                            x.CreatedDate,
                            ImageUrl = x.Image == null ? null : $"{context.Request.Scheme}://{context.Request.Host}/api/transportorder/image/{x.Id}"
                        })
                        .ToList();
                }
            });

            app.MapGet("/api/transportorder/image/{id}", (Guid id) =>
            {
                lock (store)
                {
                    var step = store.History.FirstOrDefault(x => x.Id == id);
                    return step?.Image == null ? Results.NotFound() : Results.File(step.Image, "application/octet-stream");
                }
            });
        }

        /// <summary>Creates (order null) or changes an order waiting at its station; the ticket number is the company's own.</summary>
        private static object Save(TransportOrderStore store, VehicleManagementStore vehicles, OrderRequest request, TicketOrder order)
        {
            lock (store)
            {
                var number = request.TicketCodeNumber?.Trim();
                if (store.Orders.Any(x => x.CompanyId == request.Fk_CompanyID && x != order && string.Equals(x.TicketCodeNumber, number, StringComparison.OrdinalIgnoreCase)))
                {
                    return new { Pk_TicketCodeID = Guid.Empty, Error = "TransportOrder_Message_TicketCodeExists" };
                }
                var route = store.Routes.FirstOrDefault(x => x.RouteId == request.Fk_RouteID && x.CompanyId == request.Fk_CompanyID);
                var vehicleId = VehicleId(request.Fk_VehicleID);
                if (route == null || !vehicles.Vehicles.Any(x => x.VehicleId == vehicleId && x.CompanyId == request.Fk_CompanyID))
                {
                    return new { Pk_TicketCodeID = Guid.Empty, Error = "TransportOrder_Message_NotFound" };
                }
                if (order == null)
                {
                    order = new TicketOrder { TicketCodeId = Guid.NewGuid(), CompanyId = request.Fk_CompanyID, Status = Selling };
                    store.Orders.Add(order);
                }
                order.TicketCodeNumber = number;
                order.TicketCodeTypeId = request.Fk_TicketCodeTypeID;
                order.VehicleId = vehicleId;
                order.RouteId = route.RouteId;
                order.StartLandmarkId = request.StartLandmarkID;
                order.EndLandmarkId = request.EndLandmarkID;
                order.Direction = request.Direction;
                order.DriverIds = request.ListOfDriver ?? new List<Guid>();
                order.SubDriverIds = request.ListOfSubDriver ?? new List<Guid>();
                order.StartTimeSchedule = request.StartTimeSchedule;
                order.EndTimeSchedule = request.EndTimeSchedule;
                return new { Pk_TicketCodeID = order.TicketCodeId, Error = (string)null };
            }
        }

        /// <summary>Moves the company's order from one of the statuses to the next one and keeps the step in its history; the error, or null when done.</summary>
        private static string Step(TransportOrderStore store, StepCommand command, int[] from, int to, Action<TicketOrder> change)
        {
            lock (store)
            {
                var order = store.Orders.FirstOrDefault(x => x.TicketCodeId == command.Pk_TicketCodeID && x.CompanyId == command.Fk_CompanyID);
                if (order == null || !from.Contains(order.Status) || command.NumberOfPassenger < 0)
                {
                    return "TransportOrder_Message_NotFound";
                }
                change?.Invoke(order);
                order.Status = to;
                order.CustomerNumber = command.NumberOfPassenger;
                store.History.Add(new TicketStep
                {
                    Id = Guid.NewGuid(),
                    TicketCodeId = order.TicketCodeId,
                    CompanyId = order.CompanyId,
                    TicketCodeNumber = order.TicketCodeNumber,
                    Status = to,
                    VehicleId = order.VehicleId,
                    NumberOfPassenger = command.NumberOfPassenger,
                    Latitude = command.Latitude,
                    Longitude = command.Longitude,
                    CreatedDate = DateTime.Now,
                    Image = string.IsNullOrEmpty(command.Base64ImageString) ? null : Convert.FromBase64String(command.Base64ImageString)
                });
                return null;
            }
        }

        private static object Response(TransportOrderStore store, VehicleManagementStore vehicles, TransportStore transport, TicketOrder x)
        {
            var route = store.Routes.FirstOrDefault(r => r.RouteId == x.RouteId);
            var vehicle = Vehicle(vehicles, transport, VehicleGuid(x.VehicleId));
            var drivers = store.Employees.Where(e => x.DriverIds.Contains(e.EmployeeId)).ToList();
            var subDrivers = store.Employees.Where(e => x.SubDriverIds.Contains(e.EmployeeId)).ToList();
            return new
            {
                Pk_TicketCodeId = x.TicketCodeId,
                x.TicketCodeNumber,
                TicketCodeStatus = x.Status,
                x.TransmissionStatus,
                Fk_TicketCodeTypeID = x.TicketCodeTypeId,
                TicketCodeTypeName = store.TicketTypes.FirstOrDefault(t => t.Id == x.TicketCodeTypeId)?.Name,
                x.CustomerNumber,
                vehicle.Fk_VehicleID,
                vehicle.PrivateCode,
                vehicle.VehiclePlate,
                VehicleSeat = vehicle.Seat,
                Fk_RouteID = x.RouteId,
                route?.RouteName,
                ListOfDriver = drivers,
                ListOfSubDriver = subDrivers,
                DriverName = string.Join(", ", drivers.Select(e => e.EmployeeName)),
                DriverAssistantName = string.Join(", ", subDrivers.Select(e => e.EmployeeName)),
                StartLandmarkID = x.StartLandmarkId,
                StartLandmarkName = route?.LandMarkRoutes.FirstOrDefault(l => l.LandmarkId == x.StartLandmarkId)?.LandmarkName,
                EndLandmarkID = x.EndLandmarkId,
                EndLandmarkName = route?.LandMarkRoutes.FirstOrDefault(l => l.LandmarkId == x.EndLandmarkId)?.LandmarkName,
                x.Direction,
                x.StartTimeSchedule,
                x.EndTimeSchedule
            };
        }

        private static (Guid Fk_VehicleID, string PrivateCode, string VehiclePlate, int Seat) Vehicle(VehicleManagementStore vehicles, TransportStore transport, Guid id)
        {
            var vehicleId = VehicleId(id);
            var vehicle = vehicles.Vehicles.FirstOrDefault(x => x.VehicleId == vehicleId);
            var seat = transport.VehicleTransportTypes.FirstOrDefault(x => x.VehicleId == vehicleId)?.Seat ?? 0;
            return (id, vehicle?.PrivateCode, vehicle?.VehiclePlate, seat);
        }

        /// <summary>The orders name a vehicle by a Guid: the fleet's vehicle id in its last twelve digits.</summary>
        private static Guid VehicleGuid(long vehicleId) => Guid.Parse($"00000000-0000-0000-0000-{vehicleId:D12}");

        private static long VehicleId(Guid id) => long.Parse(id.ToString("N").Substring(20));
    }

    /// <summary>The transport orders' data: kinds, routes, employees, orders and the steps done.</summary>
    public class TransportOrderStore
    {
        public List<OrderTicketType> TicketTypes { get; set; } = new List<OrderTicketType>();

        public List<OrderRoute> Routes { get; set; } = new List<OrderRoute>();

        public List<OrderEmployee> Employees { get; set; } = new List<OrderEmployee>();

        public List<TicketOrder> Orders { get; set; } = new List<TicketOrder>();

        public List<TicketStep> History { get; set; } = new List<TicketStep>();

        /// <summary>A store holding the seed data, its times counted from now.</summary>
        public static TransportOrderStore Load()
        {
            using var stream = typeof(TransportOrderStore).Assembly.GetManifestResourceStream("ApiServer.transport-order-seed.json");
            var store = JsonSerializer.Deserialize<TransportOrderStore>(stream, new JsonSerializerOptions(JsonSerializerDefaults.Web));
            foreach (var order in store.Orders)
            {
                order.StartTimeSchedule = DateTime.Now.AddMinutes(order.StartMinutes);
                order.EndTimeSchedule = DateTime.Now.AddMinutes(order.EndMinutes);
            }
            return store;
        }
    }

    public class OrderTicketType
    {
        public Guid Id { get; set; }

        public string Name { get; set; }
    }

    public class OrderRoute
    {
        public Guid RouteId { get; set; }

        public int CompanyId { get; set; }

        public string RouteName { get; set; }

        public List<RouteStop> LandMarkRoutes { get; set; } = new List<RouteStop>();
    }

    public class RouteStop
    {
        public Guid LandmarkId { get; set; }

        public string LandmarkName { get; set; }

        public int Direction { get; set; }

        public int OrderInRoute { get; set; }
    }

    public class OrderEmployee
    {
        public Guid EmployeeId { get; set; }

        public int CompanyId { get; set; }

        public string EmployeeName { get; set; }

        /// <summary>1: a driver; else other staff.</summary>
        public int EmployeeType { get; set; }

        public Guid UserIdClient { get; set; }
    }

    public class TicketOrder
    {
        public Guid TicketCodeId { get; set; }

        public int CompanyId { get; set; }

        public string TicketCodeNumber { get; set; }

        /// <summary>1 waiting at its station, 2 left it, 3 passengers counted, 4 ticket replaced, 5 back at the station.</summary>
        public int Status { get; set; }

        public Guid TicketCodeTypeId { get; set; }

        public long VehicleId { get; set; }

        public Guid RouteId { get; set; }

        public Guid StartLandmarkId { get; set; }

        public Guid EndLandmarkId { get; set; }

        public int Direction { get; set; }

        public List<Guid> DriverIds { get; set; } = new List<Guid>();

        public List<Guid> SubDriverIds { get; set; } = new List<Guid>();

        public int CustomerNumber { get; set; }

        public bool TransmissionStatus { get; set; }

        public int StartMinutes { get; set; }

        public int EndMinutes { get; set; }

        public DateTime StartTimeSchedule { get; set; }

        public DateTime EndTimeSchedule { get; set; }

        public DateTime? StartTimeActual { get; set; }

        public DateTime? EndTimeActual { get; set; }
    }

    /// <summary>A step done on an order, with the photo sent.</summary>
    public class TicketStep
    {
        public Guid Id { get; set; }

        public Guid TicketCodeId { get; set; }

        public int CompanyId { get; set; }

        public string TicketCodeNumber { get; set; }

        public int Status { get; set; }

        public long VehicleId { get; set; }

        public int NumberOfPassenger { get; set; }

        public float Latitude { get; set; }

        public float Longitude { get; set; }

        public DateTime CreatedDate { get; set; }

        public byte[] Image { get; set; }
    }
}
