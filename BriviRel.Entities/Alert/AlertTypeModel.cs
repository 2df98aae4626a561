namespace BriviRel.Entities
{
    /// <summary>A kind of alert the company's vehicles can raise.</summary>
    public class AlertTypeModel
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
