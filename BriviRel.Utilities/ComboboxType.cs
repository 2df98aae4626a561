namespace BriviRel.Utilities
{
    /// <summary>
    /// Tags of the pickers (ComboboxPage, ComboboxMultiSelectPage, the date pickers): a page sends
    /// one with the data it asks to choose from and finds it again on the answer, so it handles
    /// only the answers to its own questions.
    /// </summary>
    public static class ComboboxType
    {
        public const short Zone = 10;
        public const short VehicleOnlineTransport = 11;
        public const short ReasonHideVehicle = 12;
        public const short MaintenanceSource = 13;
        public const short MaintenanceStatus = 14;
        public const short MaintenanceServiceType = 15;
        public const short Other = 16;
        public const short Other2 = 17;
        public const short BehaviorType = 18;
        public const short ListState = 19;
        public const short Driver = 20;
        public const short StartLocation = 21;
        public const short EndLocation = 22;
        public const short Granularity = 23;
        public const short Level = 24;
        public const short CHON_NGAY = 25;
        public const short Calendar = 26;
        public const short Date = 27;
        public const short StartDate = 28;
        public const short EndDate = 29;
        public const short SelectedDate = 30;
        public const short TimeSelect = 31;
    }
}
