namespace BriviRel.Entities.Enums
{
    /// <summary>Ids of the permissions of the company's features (LoginResponse.Permissions).</summary>
    public enum EN_Permission
    {
        VehicleHide = 533
    }
}
