namespace BriviRel.Entities
{
    /// <summary>Kinds of a vehicle's message (VehicleOnline.MessageId) that leave it out of the vehicle pickers.</summary>
    public enum MessageType
    {
        StopMove = 2,
        FuelVariation = 3,
        Comprehensive = 65,
        LogInOut = 128,
        AlarmListener = 254
    }
}
