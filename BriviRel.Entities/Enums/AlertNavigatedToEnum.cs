namespace BriviRel.Entities
{
    /// <summary>The filter picker the alert-settings list opened last, whose answer it waits for.</summary>
    public enum AlertNavigatedToEnum
    {
        None,
        SelectAlertType,
        SelectVehicle,
        SelectTime
    }
}
