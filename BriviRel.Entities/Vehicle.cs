namespace BriviRel.Entities
{
    /// <summary>A vehicle as the pickers give it back: its id, the company's code for it and its plate.</summary>
    public class Vehicle
    {
        public long VehicleId { get; set; }

        public string PrivateCode { get; set; }

        public string VehiclePlate { get; set; }
    }
}
