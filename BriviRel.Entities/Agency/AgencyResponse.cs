namespace BriviRel.Entities
{
    /// <summary>A dealer or service agency of the maker, as the agencies' lookup lists it, grouped by its kind.</summary>
    public class AgencyResponse
    {
        public int PK_AgencyID { get; set; }

        public string AgencyName { get; set; }

        public string AgencyTypeName { get; set; }

        public string Address { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
