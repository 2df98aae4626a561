namespace BriviRel.Entities.Enums
{
    /// <summary>The permissions (keys of the user's Permissions) that the screens' actions ask for.</summary>
    public static class MenuAction
    {
        public const int AddDeliveryPhoto = 1430;

        public const int UpdateDeliveryPhoto = 1431;

        public const int DeleteDeliveryPhoto = 1432;
    }
}
