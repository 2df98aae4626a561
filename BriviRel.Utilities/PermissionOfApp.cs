namespace BriviRel.Utilities
{
    /// <summary>The device permissions the app asks for, each explained first by its own popup.</summary>
    public enum PermissionOfApp
    {
        Camera,
        Location,
        Photo,
        Storage
    }
}
