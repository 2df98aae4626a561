namespace BriviRel.Entities
{
    /// <summary>What the vehicle look-up is opened for, which says how it gives its choice back.</summary>
    public enum VehicleLookUpType
    {
        /// <summary>One vehicle, given back as "Vehicle".</summary>
        SearchSingle
    }
}
