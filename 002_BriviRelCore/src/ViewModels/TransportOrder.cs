/*
 * Bindable model of a transport order form, where each property raises change notification through
 * SetProperty from BaseModel. Fields that need validation are wrapped in ValidatableObject, and
 * Driver and Staff hold the chosen employees. FromDate and ToDate start at construction time,
 * while the ValidatableObject and list fields are not created here and stay null until assigned.
 */
using BriviRel.Entities;
using System;
using System.Collections.Generic;

namespace BriviRel.Core.ViewModels
{
    public class TransportOrder : BaseModel
    {
        private Guid pk_TicketCodeId;
        private TicketCodeTypeResponse orderType;
        private ValidatableObject<string> ticketCodeNumber;
        private ValidatableObject<RouteResponse> route;
        private List<EmployeeResponse> driver;
        private ValidatableObject<string> driverName;
        private List<EmployeeResponse> staff;
        private string staffName;
        private ValidatableObject<VehicleResponse> vehicle;
        private LandMarkRouteResponse fromAddress;
        private LandMarkRouteResponse toAddress;
        private ValidatableObject<DateTime> date;
        /// <summary>
        /// Both dates are taken from DateTime.Now as the instance is built, so FromDate and ToDate
        /// start at almost the same instant.
        /// </summary>
        private DateTime fromDate = DateTime.Now;
        private DateTime toDate = DateTime.Now;

        public Guid Pk_TicketCodeId { get { return pk_TicketCodeId; } set { SetProperty(ref pk_TicketCodeId, value); } }
        public TicketCodeTypeResponse OrderType { get { return orderType; } set { SetProperty(ref orderType, value); } }
        public ValidatableObject<string> TicketCodeNumber { get => ticketCodeNumber; set { SetProperty(ref ticketCodeNumber, value); } }
        public ValidatableObject<RouteResponse> Route { get => route; set { SetProperty(ref route, value); } }
        /// <summary>
        /// DriverName is a ValidatableObject but StaffName is a plain string, so only the driver
        /// name can carry validation errors.
        /// </summary>
        public List<EmployeeResponse> Driver { get => driver; set { SetProperty(ref driver, value); } }
        public ValidatableObject<string> DriverName { get => driverName; set { SetProperty(ref driverName, value); } }
        public List<EmployeeResponse> Staff { get => staff; set { SetProperty(ref staff, value); } }
        public string StaffName { get => staffName; set { SetProperty(ref staffName, value); } }
        public ValidatableObject<VehicleResponse> Vehicle { get => vehicle; set { SetProperty(ref vehicle, value); } }
        public LandMarkRouteResponse FromAddress { get => fromAddress; set { SetProperty(ref fromAddress, value); } }
        public LandMarkRouteResponse ToAddress { get => toAddress; set { SetProperty(ref toAddress, value); } }
        public DateTime FromDate { get => fromDate; set { SetProperty(ref fromDate, value); } }
        public DateTime ToDate { get => toDate; set { SetProperty(ref toDate, value); } }
        public ValidatableObject<DateTime> Date { get => date; set { SetProperty(ref date, value); } }
    }
}
