using System;

namespace BriviRel.Entities
{
    /// <summary>A row of the transport-business report: one trip from a station to the next.</summary>
    public class TransportBusinessModel
    {
        public int OrderNumber { get; set; }

        public int RowNumber { get; set; }

        public long VehicleId { get; set; }

        public string PrivateCode { get; set; }

        public string VehiclePlate { get; set; }

        /// <summary>"Departure station - arrival station".</summary>
        public string Router { get; set; }

        public string StartAddress { get; set; }

        public string EndAddress { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        /// <summary>"hh:mm".</summary>
        public string TotalTime { get; set; }

        public double TotalKmGps { get; set; }

        public double KmOfPulseMechanical { get; set; }

        /// <summary>Litres used, and the vehicle's norm (litres per 100 km) and what it allows for the trip.</summary>
        public double UseFuel { get; set; }

        public double ConstantNorms { get; set; }

        public double Norms { get; set; }

        public bool IsVideoCam { get; set; }
    }

    /// <summary>The transport-business report's request: the period and vehicles, and the detailed filter's choices.</summary>
    public class TransportBusinessRequest : ReportRequestBase
    {
        /// <summary>The departure and arrival stations; 0: any.</summary>
        public int StartLandmarkID { get; set; }

        public int EndLandmarkID { get; set; }

        public double? MinKm { get; set; }

        public double? MaxKm { get; set; }

        /// <summary>Only the trips that end at a station.</summary>
        public bool IsCompleteTrip { get; set; }
    }
}
