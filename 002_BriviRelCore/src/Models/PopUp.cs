namespace BriviRel.Core
{
    /// <summary>A note of a report's legend popup: its place and the key of its text.</summary>
    public class PopUp
    {
        public int Id { get; set; }

        public string Text { get; set; }
    }
}
