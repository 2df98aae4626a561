using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The camera server: the packages of the vehicles' cameras, their channels and live streams.</summary>
    public interface IStreamCameraService
    {
        /// <summary>The packages of the cameras of the plates; null when the server gave no answer.</summary>
        Task<ResponseBaseModel<List<PackageBACameraData>>> GetPackageByXnPlate(PackageBACameraRequest request);

        /// <summary>The channels of the vehicles' cameras; null when the server gave no answer.</summary>
        Task<List<VehicleListChannelResponse>> GetListVehicleChannel(VehicleListChannelRequest request);

        /// <summary>Starts a channel's live stream: its link, or status 105 with the users replaying the device.</summary>
        Task<ResponseBaseModel<List<StreamStart>>> DevicesStart(CameraStartRequest request);

        /// <summary>Keeps a started stream going for the request's Duration; false when refused.</summary>
        Task<bool> DevicesPing(CameraStartRequest request);

        /// <summary>Stops the streams of the user's session on the vehicle; false when refused.</summary>
        Task<bool> DevicesStopSession(CameraStopRequest request);

        /// <summary>The camera device of the vehicle named in the request; null when there is none.</summary>
        Task<StreamDevice> GetDevicesInfo(StreamDeviceRequest request);
    }
}
