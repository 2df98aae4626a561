namespace BriviRel.Entities
{
    /// <summary>A group of vehicles of a company.</summary>
    public class VehicleGroupModel
    {
        public int PK_VehicleGroupID { get; set; }

        public string Name { get; set; }
    }
}
