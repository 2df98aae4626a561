using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The camera server: the packages of the vehicles' cameras, their channels and live streams, their recordings and uploads to the cloud, their images.</summary>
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

        /// <summary>The recordings of the vehicles on a day, on the device and on the cloud, per channel.</summary>
        Task<List<RestreamChartData>> GetVehiclesChartDataByDate(CameraRestreamRequest request);

        /// <summary>The recordings on a vehicle's device in a span, of one channel or all.</summary>
        Task<List<RestreamVideoTimeInfo>> GetListVideoPlayback(CameraPlaybackInfoRequest request);

        /// <summary>The Wi-Fi through which the device's recordings are exported; null when there is no such device.</summary>
        Task<CameraHotspot> GetHotspot(StreamDeviceRequest request);

        /// <summary>Starts replaying a span of a channel's recording: its link, or status 106 (already replaying) or 107 with the users watching live.</summary>
        Task<ResponseBaseModel<List<PlaybackStart>>> StartPlayback(PlaybackStartRequest request);

        /// <summary>Stops the replays of the user's session on the vehicle; false when refused.</summary>
        Task<bool> StopAllPlayback(PlaybackStopRequest request);

        /// <summary>Asks the device to open its Wi-Fi; the Wi-Fi, null when there is no such device.</summary>
        Task<CameraHotspot> SetHotspot(StreamDeviceRequest request);

        /// <summary>Asks the device to upload a span to the cloud; the upload as the server keeps it.</summary>
        Task<CameraUploadVideo> UploadToCloud(CameraUploadRequest request);

        /// <summary>The uploads to the cloud of a vehicle (or all, when no plate) in a span.</summary>
        Task<List<CameraUploadVideo>> GetListVideoCloud(CameraPlaybackInfoRequest request);

        /// <summary>The images the vehicle's camera took in the span, newest first.</summary>
        Task<List<CameraImage>> GetListImage(CameraImageRequest request);

        /// <summary>The bytes of an uploaded clip or an image.</summary>
        Task<byte[]> DownloadFile(string link);
    }
}
