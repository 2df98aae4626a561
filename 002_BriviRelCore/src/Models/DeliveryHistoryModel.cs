/*
 * Holds one delivery record: its vehicle and company keys, an optional landmark, the address and
 * coordinates, a note and image URLs. It also derives a delete-button flag from the delivery date.
 */
using System;
using System.Collections.Generic;

namespace BriviRel.Core.Models
{
    public class DeliveryHistoryModel
    {
        public Guid PK_DeliveryHistoryID { get; set; }
        public long FK_VehicleID { get; set; }
        public Int32 FK_CompanyID { get; set; }

        public int? FK_LandmarkID { get; set; }
        public string Address { get; set; }
        public float Longtitude { get; set; }
        public float Latitude { get; set; }
        public DateTime DeliveryDate { get; set; }
        public string Note { get; set; }
        public List<string> ListImageUrl { get; set; }

        public bool IsShowDeleteBtn
        {
            get
            {
                // Compares only the calendar day with the device's local today, so a delivery
                // yesterday at 23:59 gives false.
                return DeliveryDate.Date == DateTime.Now.Date ? true : false;
            }
        }
    }
}
