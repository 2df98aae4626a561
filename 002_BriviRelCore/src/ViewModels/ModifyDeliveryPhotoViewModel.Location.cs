using System;

namespace BriviRel.Core.ViewModels
{
    public partial class ModifyDeliveryPhotoViewModel
    {
        /// <summary>
        /// Whether the phone stands at the delivery point: within the point's radius (in metres) of
        /// it. With no position of the phone, it does not.
        /// </summary>
        private void CheckIsAtDeliveryPoint()
        {
            if (CurrentLocation == null || SelectedLocation == null)
            {
                IsAtDeliveryPoint = false;
                return;
            }
            const double earthRadius = 6371000;
            var dLat = (SelectedLocation.Lat - CurrentLocation.Latitude) * Math.PI / 180;
            var dLng = (SelectedLocation.Lng - CurrentLocation.Longitude) * Math.PI / 180;
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                + Math.Cos(CurrentLocation.Latitude * Math.PI / 180) * Math.Cos(SelectedLocation.Lat * Math.PI / 180) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            var distance = earthRadius * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
            IsAtDeliveryPoint = distance <= (SelectedLocation.Radius ?? 100);
        }
    }
}
