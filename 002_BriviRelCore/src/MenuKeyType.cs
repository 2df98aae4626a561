namespace BriviRel.Core
{
    /// <summary>The entries of a vehicle's menu.</summary>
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
