namespace BriviRel.Entities.Enums
{
    /// <summary>Ids of the permissions of actions on the phone (LoginResponse.Permissions).</summary>
    public static class MobileActionEnum
    {
        public const int ADD_HIDE_VEHICLE = 533;
        public const int UPDATE_HIDE_VEHICLE = 534;
        public const int REMOVE_HIDE_VEHICLE = 535;
    }
}
