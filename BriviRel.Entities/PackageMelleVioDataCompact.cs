using System.Collections.Generic;

namespace BriviRel.Entities
{
    /// <summary>A vehicle's service package: whether its plan includes the QCVN31 tracking the map shows.</summary>
    public class PackageMelleVioDataCompact
    {
        public string IMEI { get; set; }

        public string VehiclePlate { get; set; }

        public int XNCode { get; set; }

        public ServerServiceInfo ServerServiceInfoEnt { get; set; }
    }

    /// <summary>What the vehicle's service plan includes.</summary>
    public class ServerServiceInfo
    {
        public bool IncludeQcvn31 { get; set; }

        /// <summary>The number of the camera's channels.</summary>
        public int Channel { get; set; }

        /// <summary>The camera's channels, when the package lists them.</summary>
        public List<int> Channels { get; set; }
    }
}
