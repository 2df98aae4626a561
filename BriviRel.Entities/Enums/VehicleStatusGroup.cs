namespace BriviRel.Entities.Enums
{
    /// <summary>The status groups of the vehicles online, by which the lists and the map filter them.</summary>
    public enum VehicleStatusGroup
    {
        All = 0,
        Moving = 1,
        Stopped = 2,
        OverSpeed = 3,
        LostGPS = 4,
        LostGSM = 5
    }
}
