/*
 * Pairs a vehicle ID and float coordinates with an address string and an IsGetAddress flag.
 */
namespace BriviRel.Core.Models
{
	public class VehicleAddress
	{
        public long VehicleID { get; set; }
        public float Lat { get; set; }
        public float Lng { get; set; }
        public string Address { get; set; }
        public bool IsGetAddress { get; set; }
    }
}
