namespace BriviRel.Utilities
{
    /// <summary>A row model of the app's lists.</summary>
    public interface IModel
    {
    }
}
