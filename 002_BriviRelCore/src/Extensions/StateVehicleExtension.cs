using System;
using System.Collections.Generic;
using System.Linq;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Entities.Enums;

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

        /// <summary>The engine's state in words.</summary>
        public static string EngineStateConverter(this bool machineOn) => MobileResource.Get(machineOn ? "Online_Label_EngineOn" : "Online_Label_EngineOff");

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

        /// <summary>Speed in km/h above which a moving vehicle counts as speeding.</summary>
        public const int OverSpeedKmh = 80;

        /// <summary>The status group of the vehicle: a lost signal first (GSM, then GPS), else by its speed.</summary>
        public static VehicleStatusGroup GetStatusGroup(this VehicleOnline vehicle)
        {
            if (vehicle.VehicleTime.IsLostGSM())
            {
                return VehicleStatusGroup.LostGSM;
            }
            if (vehicle.GPSTime.IsLostGPS(vehicle.VehicleTime))
            {
                return VehicleStatusGroup.LostGPS;
            }
            if (vehicle.Velocity > OverSpeedKmh)
            {
                return VehicleStatusGroup.OverSpeed;
            }
            return vehicle.Velocity > 0 ? VehicleStatusGroup.Moving : VehicleStatusGroup.Stopped;
        }

        /// <summary>The vehicles of the status group (All: every one).</summary>
        public static List<VehicleOnline> GetVehicleCarByStatus(this List<VehicleOnline> vehicles, VehicleStatusGroup status)
        {
            return status == VehicleStatusGroup.All ? vehicles.ToList() : vehicles.Where(x => x.GetStatusGroup() == status).ToList();
        }

        public static int GetCountCarByStatus(this List<VehicleOnline> vehicles, VehicleStatusGroup status)
        {
            return vehicles.GetVehicleCarByStatus(status).Count;
        }

        /// <summary>The vehicle moves with its ignition (State 1) on: its address changes.</summary>
        public static bool IsMovingAndEngineON(this VehicleOnline vehicle) => vehicle.Velocity > 0 && vehicle.State == 1;

        /// <summary>The engine's state as the lists show it: on while the vehicle moves or its ignition (State 1) is on.</summary>
        public static string EngineState(this VehicleOnline vehicle)
        {
            return vehicle.Velocity > 0 || vehicle.State == 1 ? MobileResource.Get("Online_Label_EngineOn") : MobileResource.Get("Online_Label_EngineOff");
        }
    }
}
