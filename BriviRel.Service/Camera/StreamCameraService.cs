using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The camera server through the API.</summary>
    public class StreamCameraService : ServiceBase, IStreamCameraService
    {
        public Task<ResponseBaseModel<List<PackageBACameraData>>> GetPackageByXnPlate(PackageBACameraRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<PackageBACameraRequest, ResponseBaseModel<List<PackageBACameraData>>>("api/camera/packages", request));
        }

        public Task<List<VehicleListChannelResponse>> GetListVehicleChannel(VehicleListChannelRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<VehicleListChannelRequest, List<VehicleListChannelResponse>>("api/camera/channels", request));
        }

        public Task<ResponseBaseModel<List<StreamStart>>> DevicesStart(CameraStartRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<CameraStartRequest, ResponseBaseModel<List<StreamStart>>>("api/camera/stream/start", request));
        }

        public Task<bool> DevicesPing(CameraStartRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<CameraStartRequest, bool>("api/camera/stream/ping", request));
        }

        public Task<bool> DevicesStopSession(CameraStopRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<CameraStopRequest, bool>("api/camera/stream/stop", request));
        }

        public Task<StreamDevice> GetDevicesInfo(StreamDeviceRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<StreamDeviceRequest, StreamDevice>("api/camera/device", request));
        }
    }
}
