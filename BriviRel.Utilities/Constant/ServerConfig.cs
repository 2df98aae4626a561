using System;
using BriviRel.Utilities.Enums;

namespace BriviRel.Utilities.Constant
{
    /// <summary>
    /// The servers the app talks to. The app picks the hubs and the API by type; where they are is
    /// a setting of the machine: BRIVIREL_API_URL (default http://127.0.0.1:5080/).
    /// </summary>
    public static class ServerConfig
    {
        public static ServerCenterHubIPTypes ServerCenterHubType { get; set; }

        public static ServerVehicleOnlineHubTypes ServerVehicleOnlineHubType { get; set; }

        public static ApiEndpointTypes ApiEndpointTypes { get; set; }

        public static string ApiEndpointBackup { get; set; }

        public static string ApiEndpoint => Environment.GetEnvironmentVariable("BRIVIREL_API_URL") ?? "http://127.0.0.1:5080/";

        /// <summary>The hub of the vehicles online, beside the API.</summary>
        public static string VehicleOnlineHub => new Uri(new Uri(ApiEndpoint), "hubs/vehicleonline").ToString();
    }
}
