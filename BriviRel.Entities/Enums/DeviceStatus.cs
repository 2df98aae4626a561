namespace BriviRel.Entities
{
    /// <summary>Whether a vehicle's device reaches the server; the lists sort the vehicles that do first (VehicleOnline.SortOrder).</summary>
    public enum DeviceStatus
    {
        Normal = 0,
        NoConnect = 1
    }
}
