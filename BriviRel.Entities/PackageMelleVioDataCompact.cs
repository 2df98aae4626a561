namespace BriviRel.Entities
{
    /// <summary>A vehicle's service package: whether its plan includes the QCVN31 tracking the map shows.</summary>
    public class PackageMelleVioDataCompact
    {
        public string VehiclePlate { get; set; }

        public ServerServiceInfo ServerServiceInfoEnt { get; set; }
    }

    /// <summary>What the vehicle's service plan includes.</summary>
    public class ServerServiceInfo
    {
        public bool IncludeQcvn31 { get; set; }
    }
}
