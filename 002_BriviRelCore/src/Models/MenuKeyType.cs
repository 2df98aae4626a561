namespace BriviRel.Core.Models
{
    /// <summary>The entries of a vehicle's menu: each opens a page for the vehicle.</summary>
    public enum MenuKeyType
    {
        Route,
        VehicleDetail,
        Images,
        Video,
        VideoPlayback,
        Online,
        HelpCustomer,
        ExportVideo
    }
}
