using System.ComponentModel;

namespace BriviRel.Utilities.Enums
{
    /// <summary>Which center hub the app connects to.</summary>
    public enum ServerCenterHubIPTypes
    {
        [Description("Primary")]
        Primary,

        [Description("Secondary")]
        Secondary
    }

    /// <summary>Which hub sends the vehicles' realtime changes.</summary>
    public enum ServerVehicleOnlineHubTypes
    {
        [Description("Primary")]
        Primary,

        [Description("Secondary")]
        Secondary
    }

    /// <summary>Which API the services call.</summary>
    public enum ApiEndpointTypes
    {
        [Description("Primary")]
        Primary,

        [Description("Secondary")]
        Secondary
    }

    /// <summary>The backup API; ServerConfig keeps its description text.</summary>
    public enum ApiEndpointBackupTypes
    {
        [Description("Primary")]
        Primary,

        [Description("Secondary")]
        Secondary
    }
}
