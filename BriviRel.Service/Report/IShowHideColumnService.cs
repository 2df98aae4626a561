namespace BriviRel.Service
{
    /// <summary>
    /// The columns a user shows or hides in the report grids. The report view models take it; none
    /// of them asks it anything yet.
    /// </summary>
    public interface IShowHideColumnService
    {
    }
}
