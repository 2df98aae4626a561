using System;
using System.Collections.Generic;

namespace BriviRel.Entities
{
    /// <summary>The steps of a transport order (ticket code), in the order they come.</summary>
    public enum TransportOrderStatusEnum
    {
        /// <summary>Issued, waiting at its start station.</summary>
        Selling = 1,

        /// <summary>Left its start station.</summary>
        DIEMDIDAQUA = 2,

        /// <summary>Its passengers counted on the way.</summary>
        PassengerCounting = 3,

        /// <summary>Under way after its ticket was replaced.</summary>
        DangThucHien = 4,

        /// <summary>Back at the station: done.</summary>
        ReturnToStation = 5
    }

    /// <summary>A transport order as the lists and forms show it.</summary>
    public class TransportOrderResponse
    {
        public Guid Pk_TicketCodeId { get; set; }

        public string TicketCodeNumber { get; set; }

        public TransportOrderStatusEnum TicketCodeStatus { get; set; }

        /// <summary>Whether the order has been sent on to the transport ministry.</summary>
        public bool TransmissionStatus { get; set; }

        public Guid Fk_TicketCodeTypeID { get; set; }

        public string TicketCodeTypeName { get; set; }

        public int CustomerNumber { get; set; }

        public Guid Fk_VehicleID { get; set; }

        public string PrivateCode { get; set; }

        public string VehiclePlate { get; set; }

        public int VehicleSeat { get; set; }

        public Guid Fk_RouteID { get; set; }

        public string RouteName { get; set; }

        public List<EmployeeResponse> ListOfDriver { get; set; } = new List<EmployeeResponse>();

        public List<EmployeeResponse> ListOfSubDriver { get; set; } = new List<EmployeeResponse>();

        public string DriverName { get; set; }

        public string DriverAssistantName { get; set; }

        public Guid StartLandmarkID { get; set; }

        public string StartLandmarkName { get; set; }

        public Guid EndLandmarkID { get; set; }

        public string EndLandmarkName { get; set; }

        /// <summary>The direction of the route that the order runs.</summary>
        public int Direction { get; set; }

        public DateTime StartTimeSchedule { get; set; }

        public DateTime EndTimeSchedule { get; set; }
    }

    /// <summary>A kind of transport order.</summary>
    public class TicketCodeTypeResponse
    {
        public Guid Id { get; set; }

        public string Name { get; set; }
    }

    /// <summary>A company's route with its stops.</summary>
    public class RouteResponse
    {
        public Guid RouteID { get; set; }

        public string RouteName { get; set; }

        public List<LandMarkRouteResponse> LandMarkRoutes { get; set; } = new List<LandMarkRouteResponse>();
    }

    /// <summary>A stop of a route: its place in one direction of the route.</summary>
    public class LandMarkRouteResponse
    {
        public Guid LandmarkID { get; set; }

        public string LandmarkName { get; set; }

        public int Direction { get; set; }

        public int OrderInRoute { get; set; }
    }

    /// <summary>An employee of the company: a driver (EmployeeType 1) or other staff.</summary>
    public class EmployeeResponse
    {
        public Guid EmployeeID { get; set; }

        public string EmployeeName { get; set; }

        public int EmployeeType { get; set; }

        /// <summary>The app user the employee signs in as, if any.</summary>
        public Guid UserIDClient { get; set; }
    }

    /// <summary>A vehicle that can run an order.</summary>
    public class VehicleResponse
    {
        public Guid Fk_VehicleID { get; set; }

        public string PrivateCode { get; set; }

        public string VehiclePlate { get; set; }

        public int Seat { get; set; }
    }

    /// <summary>Asks for the vehicles of a company that can run orders.</summary>
    public class VehicleRequest
    {
        public int Fk_CompanyID { get; set; }

        public Guid UserID { get; set; }

        public int AppID { get; set; }
    }

    /// <summary>An order saved, or why not (Error: a string key).</summary>
    public class TicketCodeUpdateResponse
    {
        public Guid Pk_TicketCodeID { get; set; }

        public string Error { get; set; }
    }

    /// <summary>A step of an order's history: the ticket it ran under, with the photo taken.</summary>
    public class TicketCodeHistoryResponse
    {
        public string TicketCodeNumber { get; set; }

        public TransportOrderStatusEnum TicketCodeStatus { get; set; }

        public string PrivateCode { get; set; }

        public int NumberOfPassenger { get; set; }

        public DateTime CreatedDate { get; set; }

        public string ImageUrl { get; set; }
    }

    /// <summary>Asks for the history of an order.</summary>
    public class GetListTicketHistoryRequest
    {
        public int AppID { get; set; }

        public int Fk_CompanyID { get; set; }

        public Guid Pk_TicketCodeID { get; set; }

        public Guid UserID { get; set; }
    }

    /// <summary>Asks for a company's orders not yet back at their station.</summary>
    public class TransportOrderRequest
    {
        public int Fk_CompanyID { get; set; }

        public Guid UserID { get; set; }

        public int AppID { get; set; }
    }

    /// <summary>What the steps of an order send: the order, its photo, passengers and the vehicle's position.</summary>
    public class TicketCodeStepCommand
    {
        public int AppId { get; set; }

        public Guid Pk_TicketCodeID { get; set; }

        public string Base64ImageString { get; set; }

        public int NumberOfPassenger { get; set; }

        public float Latitude { get; set; }

        public float Longitude { get; set; }

        public TransportOrderStatusEnum TicketCodeStatus { get; set; }

        public Guid UserID { get; set; }

        public int Fk_CompanyID { get; set; }
    }

    /// <summary>The order leaves its station.</summary>
    public class UpdateLeaveStationCommand : TicketCodeStepCommand
    {
        public DateTime StartTimeActual { get; set; }
    }

    /// <summary>The order's passengers counted.</summary>
    public class UpdatePassengerCountCommand : TicketCodeStepCommand
    {
    }

    /// <summary>The order back at its station.</summary>
    public class UpdateReturnToStationCommand : TicketCodeStepCommand
    {
        public DateTime EndTimeActual { get; set; }
    }

    /// <summary>The order goes on under a new ticket, vehicle and crew.</summary>
    public class ReplaceTicketCodeCommand : TicketCodeStepCommand
    {
        public string TicketCodeNumber { get; set; }

        public Guid Fk_VehicleID { get; set; }

        public List<Guid> ListOfDriver { get; set; } = new List<Guid>();

        public List<Guid> ListOfSubDriver { get; set; } = new List<Guid>();
    }

    /// <summary>An order's step done, or why not (Error: a string key).</summary>
    public class TicketCodeCommandResponse
    {
        public bool IsSuccess { get; set; }

        public string Error { get; set; }
    }
}

namespace BriviRel.Entities.RequestEntity.TransportOrder
{
    /// <summary>A new transport order.</summary>
    public class CreateTransportOrderRequest
    {
        public int Fk_CompanyID { get; set; }

        public Guid Fk_VehicleID { get; set; }

        public Guid Fk_RouteID { get; set; }

        public Guid Fk_TicketCodeTypeID { get; set; }

        public string TicketCodeNumber { get; set; }

        public DateTime StartTimeSchedule { get; set; }

        public DateTime EndTimeSchedule { get; set; }

        public TransportOrderStatusEnum TicketCodeStatus { get; set; }

        public Guid StartLandmarkID { get; set; }

        public Guid EndLandmarkID { get; set; }

        public int Direction { get; set; }

        public Guid UserID { get; set; }

        public List<Guid> ListOfDriver { get; set; } = new List<Guid>();

        public List<Guid> ListOfSubDriver { get; set; } = new List<Guid>();

        public int AppID { get; set; }
    }

    /// <summary>An order changed.</summary>
    public class UpdateTransportOrderRequest : CreateTransportOrderRequest
    {
        public Guid Pk_TicketCodeId { get; set; }
    }
}

namespace BriviRel.Common
{
    /// <summary>Tags of the transport order's single pickers; Driver is also the drivers' EmployeeType.</summary>
    public enum CombobxListTransportOrderlistType
    {
        Driver = 1,
        Vehicle = 7
    }

    /// <summary>Tags of the transport order's multiple pickers.</summary>
    public enum CombobxMultiListTransportOrderlistType
    {
        Driver = 5,
        Staff = 6
    }
}
