/*
 * Holds the form state for replacing a transport order's details. The ticket code, driver name,
 * vehicle and passenger count are wrapped in ValidatableObject so each field can carry its own
 * validation state. Lists of driver and staff employees and a staff name are kept alongside them.
 * Every setter goes through SetProperty, so bound views are notified when a field is replaced.
 */
using BriviRel.Entities;
using Prism.Navigation;
using System.Collections.Generic;
using static BriviRel.Core.Resources.MobileResource;

namespace BriviRel.Core.ViewModels
{
    public class TransportOrderReplace : BaseModel
    {
        public TransportOrderReplace()
        {
        }

        /// <summary>
        /// Like the other ValidatableObject fields, this starts null and must be assigned before
        /// its Value is bound or read.
        /// </summary>
        private ValidatableObject<string> ticketCodeNumber;
        /// <summary>
        /// Get or set TicketCodeNumber
        /// </summary>
        public ValidatableObject<string> TicketCodeNumber
        {
            get { return ticketCodeNumber; }
            set { SetProperty(ref ticketCodeNumber, value); }
        }

        private ValidatableObject<string> driverName;
        /// <summary>
        /// Get or set DriverName
        /// </summary>
        public ValidatableObject<string> DriverName
        {
            get { return driverName; }
            set { SetProperty(ref driverName, value); }
        }

        private ValidatableObject<VehicleResponse> vehicle;
        /// <summary>
        /// Get or set Vehicle
        /// </summary>
        public ValidatableObject<VehicleResponse> Vehicle
        {
            get { return vehicle; }
            set { SetProperty(ref vehicle, value); }
        }

        private ValidatableObject<int> numberOfPassenger;
        /// <summary>
        /// Get or set NumberOfPassenger
        /// </summary>
        public ValidatableObject<int> NumberOfPassenger
        {
            get { return numberOfPassenger; }
            set { SetProperty(ref numberOfPassenger, value); }
        }

        /// <summary>
        /// Starts null, unlike Staff, so code reading it must handle the unassigned case.
        /// </summary>
        private List<EmployeeResponse> driver;
        /// <summary>
        /// Get or set Driver
        /// </summary>
        public List<EmployeeResponse> Driver
        {
            get { return driver; }
            set { SetProperty(ref driver, value); }
        }

        /// <summary>
        /// Starts as an empty list so it can be enumerated or bound before anything is assigned.
        /// </summary>
        private List<EmployeeResponse> staff = new List<EmployeeResponse>();
        /// <summary>
        /// Get or set Staff
        /// </summary>
        public List<EmployeeResponse> Staff
        {
            get { return staff; }
            set { SetProperty(ref staff, value); }
        }
        /// <summary>
        /// Kept separately from the Staff list, and nothing here keeps the two in step.
        /// </summary>
        private string staffName;
        public string StaffName
        {
            get { return staffName; }
            set { SetProperty(ref staffName, value); }
        }

    }

}
