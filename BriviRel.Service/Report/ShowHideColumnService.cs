namespace BriviRel.Service
{
    /// <summary>The columns a user shows or hides in the report grids.</summary>
    public class ShowHideColumnService : ServiceBase, IShowHideColumnService
    {
    }
}
