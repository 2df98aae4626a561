/*
 * Describes a delivery location with an optional landmark key, coordinates and an optional radius.
 * Only Address is routed through BaseModel's SetProperty; the rest are plain auto-properties.
 */
using BriviRel.Entities;

namespace BriviRel.Core.Models
{
    public class DeliveryLocationModel : BaseModel
    {
        public int? PK_LandmarkID { get; set; }
        private string address;
        public string Address { get { return address; } set { SetProperty(ref address, value); } }
        public float Lat { get; set; }
        public float Lng { get; set; }
        public int? Radius { get; set; }
        public bool IsLandmarkManagement { get; set; }
    }
}
