using System;

namespace BriviRel.Entities
{
    /// <summary>A driver of the company.</summary>
    public class DriverInfor
    {
        public int Id { get; set; }

        public string EmployeeCode { get; set; }

        public string DisplayName { get; set; }

        public string DriverLicense { get; set; }

        public string AvartarDisplay { get; set; }

        public string Mobile { get; set; }

        public string LicenseTypeName { get; set; }

        public DateTime? ExpireLicenseDate { get; set; }

        /// <summary>The plate of the vehicle the driver drives, if any.</summary>
        public string VehiclePlate { get; set; }
    }

    /// <summary>A driver's card swiped in a vehicle from the phone; DriverID null for a driver the company does not list.</summary>
    public class SwipeCardRequest
    {
        public int CompanyID { get; set; }

        public int XNCode { get; set; }

        public long VehicleID { get; set; }

        public string VehiclePlate { get; set; }

        public int? DriverID { get; set; }

        public string DriverLicense { get; set; }

        public string DriverName { get; set; }

        public Guid UserID { get; set; }
    }

    /// <summary>The server's answer to a card swipe.</summary>
    public enum ReturnCodeDriverCard
    {
        Success = 1,
        InvalidKey = 2,
        UnConnectDevice = 3,
        InputValid = 4,
        UnKnowError = 5
    }

    /// <summary>The user's card swipes in a date range.</summary>
    public class HistorySwipeCardRequest
    {
        public DateTime DayStart { get; set; }

        public DateTime DayEnd { get; set; }

        public Guid UserID { get; set; }
    }

    public class HistorySwipeCardResponse
    {
        public DateTime SendDate { get; set; }

        public string VehiclePlate { get; set; }

        public string DriverLicense { get; set; }

        public string DriverName { get; set; }
    }
}
