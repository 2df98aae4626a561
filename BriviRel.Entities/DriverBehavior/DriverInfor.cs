namespace BriviRel.Entities
{
    /// <summary>A driver of the company.</summary>
    public class DriverInfor
    {
        public int Id { get; set; }

        public string EmployeeCode { get; set; }

        public string DisplayName { get; set; }

        /// <summary>The licence number, by which the AI camera knows the driver.</summary>
        public string DriverLicense { get; set; }
    }
}
