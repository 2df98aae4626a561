/*
 * Picks the list cell for each vehicle row by testing its states in a fixed order and returning
 * the template of the first match, so the order sets the priority: a vehicle that is both stopped
 * and expired shows the stop-service cell.
 */
using System;
using BriviRel.Core.Extensions;
using BriviRel.Entities.ModelViews;
using Xamarin.Forms;

namespace BriviRel.Core.DataTemplateSelectors
{
    /// <summary>
    /// The cell of a vehicle in the list: stopped service, then unpaid fees, then an expired
    /// service, then a lost signal; else the default cell.
    /// </summary>
    public class ListVehicleTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DefaultTemplate { get; set; }

        public DataTemplate ExpiredTemplate { get; set; }

        public DataTemplate LostSignalTemplate { get; set; }

        public DataTemplate StopServiceTemplate { get; set; }

        public DataTemplate UnpaidTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Any item that is not a VehicleOnlineViewModel falls through to DefaultTemplate.
            if (item is VehicleOnlineViewModel vehicle)
            {
                if (vehicle.MessageId.IsVehicleStopService())
                {
                    return StopServiceTemplate;
                }
                if (vehicle.MessageId.IsVehicleDebtMoney(vehicle.DataExt))
                {
                    return UnpaidTemplate;
                }
                if (vehicle.MaturityDate < DateTime.Now)
                {
                    return ExpiredTemplate;
                }
                // Lost signal means no message for over 30 minutes, or a GPS fix over 5 minutes
                // older than the last message: VehicleTime 10:00 and GPSTime 9:50 differ by 10
                // minutes, so this cell is used.
                if (vehicle.VehicleTime.IsLostGSM() || vehicle.GPSTime.IsLostGPS(vehicle.VehicleTime))
                {
                    return LostSignalTemplate;
                }
            }
            return DefaultTemplate;
        }
    }
}
