/*
 * Sends each camera-server operation to its own API path under api/camera, posting the caller's
 * request object unchanged and returning the deserialized reply through TryCallAsync from
 * ServiceBase. No method keeps state or checks its input, so every call stands alone here. On the
 * server side the streaming calls still run in order: DevicesStart opens a stream, DevicesPing
 * keeps it going and DevicesStopSession ends it, and StartPlayback pairs with StopAllPlayback the
 * same way. Only DownloadFile uses GET, and none of the methods passes a fallback value to
 * TryCallAsync.
 */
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

        /// <summary>
        /// The reply is the wrapper rather than the bare list, so callers must read its status
        /// before treating the list as holding a stream link.
        /// </summary>
        public Task<ResponseBaseModel<List<StreamStart>>> DevicesStart(CameraStartRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<CameraStartRequest, ResponseBaseModel<List<StreamStart>>>("api/camera/stream/start", request));
        }

        /// <summary>
        /// Takes the same CameraStartRequest as DevicesStart, so the request that started a stream
        /// can be sent again for each ping.
        /// </summary>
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
    

        public Task<List<RestreamChartData>> GetVehiclesChartDataByDate(CameraRestreamRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<CameraRestreamRequest, List<RestreamChartData>>("api/camera/chart", request));
        }

        public Task<List<RestreamVideoTimeInfo>> GetListVideoPlayback(CameraPlaybackInfoRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<CameraPlaybackInfoRequest, List<RestreamVideoTimeInfo>>("api/camera/playback", request));
        }

        public Task<ResponseBaseModel<List<PlaybackStart>>> StartPlayback(PlaybackStartRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<PlaybackStartRequest, ResponseBaseModel<List<PlaybackStart>>>("api/camera/playback/start", request));
        }

        public Task<bool> StopAllPlayback(PlaybackStopRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<PlaybackStopRequest, bool>("api/camera/playback/stop", request));
        }

        /// <summary>
        /// GetHotspot and SetHotspot share request and reply types and differ only in path; the one
        /// ending in /on asks the device to switch its Wi-Fi on.
        /// </summary>
        public Task<CameraHotspot> GetHotspot(StreamDeviceRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<StreamDeviceRequest, CameraHotspot>("api/camera/hotspot", request));
        }

        public Task<CameraHotspot> SetHotspot(StreamDeviceRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<StreamDeviceRequest, CameraHotspot>("api/camera/hotspot/on", request));
        }

        public Task<CameraUploadVideo> UploadToCloud(CameraUploadRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<CameraUploadRequest, CameraUploadVideo>("api/camera/upload", request));
        }

        /// <summary>
        /// Shares CameraPlaybackInfoRequest with GetListVideoPlayback, so the same span query reads
        /// the device's recordings there and the cloud uploads here.
        /// </summary>
        public Task<List<CameraUploadVideo>> GetListVideoCloud(CameraPlaybackInfoRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<CameraPlaybackInfoRequest, List<CameraUploadVideo>>("api/camera/cloud", request));
        }

        public Task<List<CameraImage>> GetListImage(CameraImageRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<CameraImageRequest, List<CameraImage>>("api/camera/image/list", request));
        }

        public Task<byte[]> DownloadFile(string link)
        {
            // The link is passed as given, with no api/camera prefix, so the caller supplies the
            // whole address taken from an upload or an image.
            return TryCallAsync(() => RequestProvider.GetBytesAsync(link));
        }
    }
}
