namespace BriviRel.Entities.Enums
{
    /// <summary>Ids of the camera permissions (LoginResponse.Permissions).</summary>
    public enum PermissionKeyNew
    {
        CAMERA_VIEW = 1345,
        CAMERA_UPDATE_CONFIG = 1346
    }
}
