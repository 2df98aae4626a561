namespace BriviRel.Entities
{
    /// <summary>A point on the map: where the map is asked to look.</summary>
    public class Position
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
