using System;

namespace BriviRel.Entities
{
    /// <summary>A vehicle as the server reports it online: where it is, how it moves, what it shows.</summary>
    public class VehicleOnline
    {
        public long VehicleId { get; set; }

        public string VehiclePlate { get; set; }

        public string PrivateCode { get; set; }

        public string Imei { get; set; }

        /// <summary>Comma-separated ids of the vehicle groups the vehicle belongs to.</summary>
        public string GroupIDs { get; set; }

        public int SortOrder { get; set; }

        public double Lat { get; set; }

        public double Lng { get; set; }

        /// <summary>Speed in km/h.</summary>
        public int Velocity { get; set; }

        public DateTime GPSTime { get; set; }

        public DateTime VehicleTime { get; set; }

        /// <summary>Seconds the vehicle has been standing.</summary>
        public int StopTime { get; set; }

        public int IconCode { get; set; }

        public int State { get; set; }

        public double TotalKm { get; set; }

        public string Temperature { get; set; }

        public string StatusEngineer { get; set; }

        public int? Rpm { get; set; }

        public int MessageId { get; set; }

        public string DataExt { get; set; }

        /// <summary>The network the device uses (2: 2G only).</summary>
        public int DeviceNetworkType { get; set; }

        public int Flags { get; set; }

        public string MessageBAP { get; set; }

        public string MessageDetailBAP { get; set; }

        public DateTime? MaturityDate { get; set; }

        public string CurrentAddress { get; set; }

        /// <summary>The device's ACC (ignition) wire is connected.</summary>
        public bool IsEnableAcc { get; set; }

        /// <summary>Another vehicle reports with the same IMEI.</summary>
        public bool IsDuplicateIMEI { get; set; }

        /// <summary>The vehicle has a camera whose package the camera server keeps.</summary>
        public bool IsVideoCam { get; set; }

        /// <summary>Ticked in a list that picks several vehicles.</summary>
        public bool IsSelected { get; set; }

        /// <summary>The marker image the app picks for the vehicle's state.</summary>
        public string IconImage { get; set; }
    }
}
