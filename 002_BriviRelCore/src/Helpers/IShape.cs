namespace BriviRel.Core.Helpers
{
    /// <summary>A shape on the map: a point or a polygon.</summary>
    public interface IShape
    {
    }
}
