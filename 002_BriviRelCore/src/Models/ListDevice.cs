/*
 * Row item that shows the inherited vehicle name and device id under driver names, plus a constant
 * image string that is the same for every instance.
 */
namespace BriviRel.Core.Models
{
    using BriviRel.Core.Views;
    using BriviRel.Entities;

    public class ListDevice : ObjectSelected
    {
        
        public string DriverName => VehicleName;
        public string DriverId => DeviceId;
        public string DriverImageUrl => "https://images.example/driver-avatar.jpg";
    }
}
