/*
 * Row item holding a vehicle name, driver info, device id and selection flag as plain
 * auto-properties, which raise no change notifications.
 */
namespace BriviRel.Core.Views
{
    using BriviRel.Utilities;
    using Prism.Commands;
    using Prism.Navigation;
    using Xamarin.Forms;

    public class ObjectSelected : BindableObject, IModel
    {
        public string VehicleName { get; set; }
        public string DriverInfo { get; set; }
        public string DeviceId { get; set; }
        public bool IsSelected { get; set; }
    }
}
