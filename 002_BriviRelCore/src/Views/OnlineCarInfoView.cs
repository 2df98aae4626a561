using System.Collections.Generic;
using System.Linq;
using BriviRel.Core.Extensions;
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace BriviRel.Core.Views
{
    /// <summary>
    /// The map's info box of the chosen vehicle: its code and plate, its status, speed, last report
    /// time and address. The map slides it up when a vehicle is picked and down when it is let go.
    /// </summary>
    public class OnlineCarInfoView : PancakeView
    {
        private readonly Image carImage = new Image { WidthRequest = 40, HeightRequest = 40 };
        private readonly Label codeLabel = new Label { FontAttributes = FontAttributes.Bold, FontSize = 16 };
        private readonly Label plateLabel = new Label();
        private readonly Label statusLabel = new Label();
        private readonly Label velocityLabel = new Label();
        private readonly Label timeLabel = new Label();
        private readonly Label addressLabel = new Label();

        public OnlineCarInfoView()
        {
            var header = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { carImage, new StackLayout { Children = { codeLabel, plateLabel } } } };
            Content = new StackLayout { Padding = new Thickness(15, 0), Children = { header, statusLabel, velocityLabel, timeLabel, addressLabel } };
        }

        /// <summary>The vehicle shown; null before one is picked.</summary>
        public VehicleOnline Vehicle { get; private set; }

        public string CodeText => codeLabel.Text;

        public string StatusText => statusLabel.Text;

        /// <summary>Shows the vehicle; a stopped one with the first image of a stopped car, when given.</summary>
        public void Show(VehicleOnline vehicle, List<string> carStopImages = null)
        {
            Vehicle = vehicle;
            var status = vehicle.GetStatusGroup();
            carImage.Source = status == Entities.Enums.VehicleStatusGroup.Stopped && carStopImages?.Any() == true ? carStopImages.First() : IconCodeHelper.GetMarkerResource(vehicle);
            codeLabel.Text = vehicle.PrivateCode;
            plateLabel.Text = vehicle.VehiclePlate;
            statusLabel.Text = new VehicleStatusHelper().DictVehicleStatus[status].Name;
            velocityLabel.Text = $"{vehicle.Velocity} km/h";
            timeLabel.Text = vehicle.VehicleTime.ToString("HH:mm dd/MM/yyyy");
            addressLabel.Text = vehicle.CurrentAddress;
        }
    }
}
