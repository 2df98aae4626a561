using System;
using System.Collections.Generic;

namespace BriviRel.Entities
{
    /// <summary>Asks the camera server for the recordings of the vehicles (plates joined by ",") on a day.</summary>
    public class CameraRestreamRequest
    {
        public int CustomerId { get; set; }

        public string VehicleNames { get; set; }

        public DateTime Date { get; set; }

        public int LanguageID { get; set; }
    }

    /// <summary>A vehicle's recordings of a day: on the device and on the cloud, per channel; one row of the time chart.</summary>
    public class RestreamChartData
    {
        public string VehiclePlate { get; set; }

        public List<AppVideoTimeInfor> DeviceTimes { get; set; }

        public List<AppVideoTimeInfor> CloudTimes { get; set; }

        public double Height { get; set; }
    }

    /// <summary>A span recorded by a channel.</summary>
    public class AppVideoTimeInfor
    {
        public int Channel { get; set; }

        public string ChannelName { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }
    }

    /// <summary>A recording on the vehicle's device: its channel, span and still image; the vehicle is stamped by the app.</summary>
    public class RestreamVideoTimeInfo
    {
        public int Channel { get; set; }

        public string ChannelName { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public string Image { get; set; }

        public string VehiclePlate { get; set; }

        public int VehicleID { get; set; }

        public string PrivateCode { get; set; }
    }

    /// <summary>Asks for the recordings on a vehicle's device in a span, of one channel or all (0).</summary>
    public class CameraPlaybackInfoRequest
    {
        public int XnCode { get; set; }

        public string VehiclePlate { get; set; }

        public int Channel { get; set; }

        public int CompanyID { get; set; }

        public DateTime FromDate { get; set; }

        public DateTime ToDate { get; set; }

        public int LanguageID { get; set; }
    }

    /// <summary>The Wi-Fi a vehicle's camera opens to export its recordings, and whether it is on.</summary>
    public class CameraHotspot
    {
        public string WifiName { get; set; }

        public string WifiPassword { get; set; }

        public bool IsHotspotOn { get; set; }
    }

    /// <summary>Asks the device to upload a span of a channel to the cloud.</summary>
    public class CameraUploadRequest
    {
        public int CustomerId { get; set; }

        public DateTime FromDate { get; set; }

        public DateTime ToDate { get; set; }

        public int Channel { get; set; }

        public string VehiclePlate { get; set; }
    }

    /// <summary>Asks the camera server for the packages; the older name of the same request.</summary>
    public class PackageMelleVioRequest : PackageBACameraRequest
    {
    }

    /// <summary>Where an upload of a span to the cloud stands.</summary>
    public enum CameraUploadStatus
    {
        Waiting = 0,
        Uploading = 1,
        Uploaded = 2,
        Error = 3
    }

    /// <summary>A span uploaded (or being uploaded) from a vehicle's device to the cloud: one of the user's videos.</summary>
    public class CameraUploadVideo
    {
        public int Id { get; set; }

        public string VehicleName { get; set; }

        public int Channel { get; set; }

        public string ChannelName { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public CameraUploadStatus Status { get; set; }

        /// <summary>Where the uploaded clip is served; empty until it is uploaded.</summary>
        public string Link { get; set; }
    }

    /// <summary>Asks for the images a vehicle's camera took in a span.</summary>
    public class CameraImageRequest
    {
        public int CompanyID { get; set; }

        public string VehiclePlate { get; set; }

        public DateTime FromDate { get; set; }

        public DateTime ToDate { get; set; }

        public int LanguageID { get; set; }
    }

    /// <summary>An image a channel of a vehicle's camera took, with where and how fast the vehicle went.</summary>
    public class CameraImage : BaseModel
    {
        public string Url { get; set; }

        public string VehiclePlate { get; set; }

        public string PrivateCode { get; set; }

        public int Channel { get; set; }

        public string ChannelName { get; set; }

        public DateTime Time { get; set; }

        public double Lat { get; set; }

        public double Lng { get; set; }

        public int Speed { get; set; }

        public string CurrentAddress { get; set; }

        private bool isFavorites;
        /// <summary>Whether the user marked the vehicle's images as a favourite (FavoritesVehicleHelper).</summary>
        public bool IsFavorites { get => isFavorites; set => SetProperty(ref isFavorites, value); }
    }

    /// <summary>Asks the device to replay a span of a channel's recording.</summary>
    public class PlaybackStartRequest
    {
        public int Channel { get; set; }

        public int CustomerID { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public string VehicleName { get; set; }

        public int Source { get; set; }

        public string User { get; set; }

        public string SessionID { get; set; }
    }

    /// <summary>Asks the device to stop the replays of the user's session.</summary>
    public class PlaybackStopRequest
    {
        public int Channel { get; set; }

        public int CustomerID { get; set; }

        public string VehicleName { get; set; }

        public int Source { get; set; }

        public string User { get; set; }

        public string SessionID { get; set; }
    }

    /// <summary>A started replay: its link, or the users watching the device live that keep it from starting (status 107).</summary>
    public class PlaybackStart
    {
        public int Channel { get; set; }

        public string Link { get; set; }

        public int Audio { get; set; }

        public List<StreamUserRequest> StreamingRequests { get; set; }
    }
}
