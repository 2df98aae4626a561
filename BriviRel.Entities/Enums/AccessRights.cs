namespace BriviRel.Entities.Enums
{
    /// <summary>Ids of the permissions the support shortcuts check (LoginResponse.Permissions).</summary>
    public enum AccessRights
    {
        Vehicle_Setting_Gan_Nhom_Xe = 526,
        Vehicle_DownloadVideoPage = 1416,
        Vehicle_ChangeCamChannel = 1417
    }
}
