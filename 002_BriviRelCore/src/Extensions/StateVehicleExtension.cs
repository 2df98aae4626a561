using System;

namespace BriviRel.Core.Extensions
{
    /// <summary>What a vehicle's flags hide.</summary>
    public static class StateVehicleExtension
    {
        /// <summary>Flags bit: the vehicle is hidden on the map.</summary>
        public const int HiddenOnlinePageFlag = 1;

        /// <summary>Flags bit: the vehicle is hidden from every screen.</summary>
        public const int HiddenAllFeatureFlag = 2;

        public static bool IsHiddenOnlinePage(this int flags) => (flags & HiddenOnlinePageFlag) != 0;

        public static bool IsHiddenAllFeature(this int flags) => (flags & HiddenAllFeatureFlag) != 0;

        /// <summary>Minutes without a fix after which the vehicle counts as having lost GPS.</summary>
        public const int LostGpsMinutes = 5;

        /// <summary>Minutes without a message after which the vehicle counts as having lost GSM.</summary>
        public const int LostGsmMinutes = 30;

        /// <summary>The vehicle sends, but its last GPS fix is older than its last message by LostGpsMinutes.</summary>
        public static bool IsLostGPS(this DateTime gpsTime, DateTime vehicleTime) => (vehicleTime - gpsTime).TotalMinutes > LostGpsMinutes;

        /// <summary>The vehicle has sent nothing for LostGsmMinutes.</summary>
        public static bool IsLostGSM(this DateTime vehicleTime) => (DateTime.Now - vehicleTime).TotalMinutes > LostGsmMinutes;

        /// <summary>The vehicle's service is cut for unpaid fees (message 3).</summary>
        public static bool IsVehicleDebtMoney(this int messageId, string dataExt) => messageId == 3;

        /// <summary>The vehicle's service is stopped (message 2).</summary>
        public static bool IsVehicleStopService(this int messageId) => messageId == 2;
    }
}
