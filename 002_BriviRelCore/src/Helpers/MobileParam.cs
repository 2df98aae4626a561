namespace BriviRel.Core.Helpers
{
    /// <summary>The keys of the navigation parameters, as the pages that read them name them.</summary>
    public static class MobileParam
    {
        public const string Vehicle = "Vehicle";
        public const string VehiclePlate = "VehiclePlate";
        public const string ListVehicleSelected = "ListVehicleSelected";
        public const string SelectDate = "SelectDate";
        public const string IsFromBehaviorPage = "IsFromBehaviorPage";
        public const string DataPicker = "DataPicker";
        public const string PickerType = "PickerType";
    }

    /// <summary>The names under which the pages are registered for navigation.</summary>
    public static class PageName
    {
        public const string DevicePlaybackPage = "DevicePlaybackPage";
        public const string SelectDateCalendar = "SelectDateCalendar";
    }
}
