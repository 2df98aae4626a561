// Stand-in of the camera server: the channels of the vehicles' cameras (camera-seed.json), the live
// streams the users start, keep going (ping) and stop, kept in the store, and the clip each stream's
// link plays: a short raw video (YUV4MPEG2) the server makes itself, one shade per channel. The
// companies' channel names (categories) and the vehicles' channel setups are kept in the store too.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ApiServer
{
    /// <summary>api/camera/* (but the packages, in VehicleOnlineRoutes).</summary>
    public static class CameraRoutes
    {
        public record VehicleListChannelRequest(List<string> ListVehiclePlate, int XNCode, int LanguageID, int AppID);

        public record CameraStartRequest(int Channel, int Duration, string VehicleName, int CustomerID, int Source, string User, string SessionID);

        public record StreamDeviceRequest(int ConditionType, List<string> ConditionValues, int Source, string User, string SessionID);

        public record CategoryRequest(Guid ChannelID, string ChannelCode, string ChannelName, string ChannelCategoryCode, string ChannelCategoryName, Guid UserID, int CompanyID);

        public record ConfigRequest(long VehicleId, int CompanyID, int XNCode, Guid UserID, List<CameraConfig> ListConfig, long FromVehicleID, List<long> ListToVehicleID);

        /// <summary>The camera server's answers to a change of a channel name.</summary>
        private enum CategoryResult { Success = 0, Duplicate = 1, Error_BadRequest = 2, Error = 3 }

        public static void Map(WebApplication app, VehicleManagementStore vehicles, CameraStore store)
        {
            app.MapPost("/api/camera/channels", (VehicleListChannelRequest request) =>
            {
                lock (store)
                {
                    return (request.ListVehiclePlate ?? new List<string>())
                        .Select(plate => FindCamera(vehicles, store, plate))
                        .Where(x => x.Camera != null)
                        .Select(x => new
                        {
                            x.Vehicle.VehicleId,
                            x.Vehicle.VehiclePlate,
                            x.Vehicle.PrivateCode,
                            x.Camera.Channels,
                            VehicleChannels = x.Camera.VehicleChannels.Select(c => new { VehicleId = x.Vehicle.VehicleId, c.Channel, ChannelName = store.CategoryName(x.Vehicle.VehicleId, c.Channel) ?? c.ChannelName, c.ChannelStatus })
                        })
                        .ToList();
                }
            });

            // A channel of a vehicle with a camera starts for Duration seconds: its link is the clip below.
            app.MapPost("/api/camera/stream/start", (CameraStartRequest request, HttpContext context) =>
            {
                lock (store)
                {
                    var (vehicle, camera) = FindCamera(vehicles, store, request.VehicleName);
                    if (camera == null || !camera.Channels.Contains(request.Channel)
                        || camera.VehicleChannels.Any(c => c.Channel == request.Channel && c.ChannelStatus == 2))
                    {
                        return new { Data = (List<object>)null, StatusCode = 404 };
                    }
                    store.Streams.RemoveAll(x => x.VehiclePlate == vehicle.VehiclePlate && x.Channel == request.Channel && x.User == request.User && x.Session == request.SessionID);
                    store.Streams.Add(new CameraStream
                    {
                        VehiclePlate = vehicle.VehiclePlate,
                        Channel = request.Channel,
                        User = request.User,
                        Session = request.SessionID,
                        Until = DateTime.Now.AddSeconds(request.Duration)
                    });
                    var link = $"{context.Request.Scheme}://{context.Request.Host}/api/camera/clip/{vehicle.VehicleId}/{request.Channel}.y4m";
                    return new { Data = new List<object> { new { request.Channel, Link = link, Audio = 0 } }, StatusCode = 200 };
                }
            });

            app.MapPost("/api/camera/stream/ping", (CameraStartRequest request) =>
            {
                lock (store)
                {
                    var stream = store.Streams.FirstOrDefault(x => x.VehiclePlate == request.VehicleName && x.Channel == request.Channel && x.User == request.User && x.Session == request.SessionID);
                    if (stream == null)
                    {
                        return false;
                    }
                    stream.Until = DateTime.Now.AddSeconds(request.Duration);
                    return true;
                }
            });

            // Channel 15 stops every channel the session opened on the vehicle.
            app.MapPost("/api/camera/stream/stop", (CameraStartRequest request) =>
            {
                lock (store)
                {
                    return store.Streams.RemoveAll(x => x.VehiclePlate == request.VehicleName && x.User == request.User && x.Session == request.SessionID
                        && (request.Channel == 15 || x.Channel == request.Channel)) > 0;
                }
            });

            // The users watching a vehicle's streams now.
            app.MapGet("/api/camera/stream/viewers", (string vehiclePlate) =>
            {
                lock (store)
                {
                    return store.Streams.Where(x => x.VehiclePlate == vehiclePlate && x.Until > DateTime.Now)
                        .Select(x => new { x.User, x.Session, x.Channel }).ToList();
                }
            });

            app.MapPost("/api/camera/device", (StreamDeviceRequest request) =>
            {
                lock (store)
                {
                    var (vehicle, camera) = FindCamera(vehicles, store, request.ConditionValues?.FirstOrDefault());
                    return camera == null ? Results.Json<object>(null)
                        : Results.Json(new { VehicleName = vehicle.VehiclePlate, camera.Channels, Net = 13, DKind = 1 });
                }
            });

            app.MapGet("/api/camera/channelcategory/list", (int companyId) =>
            {
                lock (store)
                {
                    return store.Categories.Where(x => x.CompanyId == companyId).OrderBy(x => x.Name).ToList();
                }
            });

            // A name or code already given by the company is refused.
            app.MapPost("/api/camera/channelcategory/add", (CategoryRequest request) =>
            {
                lock (store)
                {
                    if (store.Categories.Any(x => x.CompanyId == request.CompanyID && (x.Code == request.ChannelCategoryCode || x.Name == request.ChannelCategoryName)))
                    {
                        return CategoryResult.Duplicate;
                    }
                    store.Categories.Add(new CameraCategory { ChannelCategoryID = Guid.NewGuid(), CompanyId = request.CompanyID, Code = request.ChannelCategoryCode, Name = request.ChannelCategoryName });
                    return CategoryResult.Success;
                }
            });

            app.MapPost("/api/camera/channelcategory/edit", (CategoryRequest request) =>
            {
                lock (store)
                {
                    var category = store.Categories.FirstOrDefault(x => x.ChannelCategoryID == request.ChannelID && x.CompanyId == request.CompanyID);
                    if (category == null)
                    {
                        return CategoryResult.Error;
                    }
                    if (store.Categories.Any(x => x != category && x.CompanyId == request.CompanyID && (x.Code == request.ChannelCode || x.Name == request.ChannelName)))
                    {
                        return CategoryResult.Duplicate;
                    }
                    category.Code = request.ChannelCode;
                    category.Name = request.ChannelName;
                    return CategoryResult.Success;
                }
            });

            // A name given to a vehicle's channel can't be deleted.
            app.MapPost("/api/camera/channelcategory/delete", (CategoryRequest request) =>
            {
                lock (store)
                {
                    if (store.Configs.Any(x => x.ChannelCategoryID == request.ChannelID))
                    {
                        return CategoryResult.Error_BadRequest;
                    }
                    return store.Categories.RemoveAll(x => x.ChannelCategoryID == request.ChannelID && x.CompanyId == request.CompanyID) > 0 ? CategoryResult.Success : CategoryResult.Error;
                }
            });

            // Every channel of the vehicle's camera, with what is set for it.
            app.MapPost("/api/camera/config/list", (ConfigRequest request) =>
            {
                lock (store)
                {
                    var camera = store.Cameras.FirstOrDefault(x => x.VehicleId == request.VehicleId);
                    if (camera == null)
                    {
                        return new { CountImageChannel = 0, CountVideoChannel = 0, ListConfig = new List<CameraConfig>() };
                    }
                    var list = camera.VehicleChannels.Select(c =>
                    {
                        var set = store.Configs.FirstOrDefault(x => x.VehicleId == request.VehicleId && x.Channel == c.Channel);
                        return new CameraConfig
                        {
                            VehicleId = request.VehicleId,
                            Channel = c.Channel,
                            ChannelCategoryID = set?.ChannelCategoryID ?? Guid.Empty,
                            ChannelCategoryName = store.CategoryName(request.VehicleId, c.Channel) ?? string.Empty,
                            IsImage = set?.IsImage ?? false,
                            IsVideo = set?.IsVideo ?? false
                        };
                    }).ToList();
                    return new { camera.CountImageChannel, camera.CountVideoChannel, ListConfig = list };
                }
            });

            // The package's counts of image and video channels are kept.
            app.MapPost("/api/camera/config/save", (ConfigRequest request) =>
            {
                lock (store)
                {
                    var camera = store.Cameras.FirstOrDefault(x => x.VehicleId == request.VehicleId);
                    var list = request.ListConfig ?? new List<CameraConfig>();
                    if (camera == null || list.Count(x => x.IsImage) > camera.CountImageChannel || list.Count(x => x.IsVideo) > camera.CountVideoChannel)
                    {
                        return false;
                    }
                    store.Configs.RemoveAll(x => x.VehicleId == request.VehicleId);
                    store.Configs.AddRange(list.Select(x => new CameraConfig { VehicleId = request.VehicleId, Channel = x.Channel, ChannelCategoryID = x.ChannelCategoryID, IsImage = x.IsImage, IsVideo = x.IsVideo }));
                    return true;
                }
            });

            app.MapPost("/api/camera/config/reset", (ConfigRequest request) =>
            {
                lock (store)
                {
                    store.Configs.RemoveAll(x => x.VehicleId == request.VehicleId);
                    return true;
                }
            });

            // The setup goes to each vehicle with a camera, for the channels it has.
            app.MapPost("/api/camera/config/copy", (ConfigRequest request) =>
            {
                lock (store)
                {
                    var from = store.Configs.Where(x => x.VehicleId == request.FromVehicleID).ToList();
                    var to = store.Cameras.Where(x => x.VehicleId != request.FromVehicleID && (request.ListToVehicleID ?? new List<long>()).Contains(x.VehicleId)).ToList();
                    if (from.Count == 0 || to.Count == 0)
                    {
                        return false;
                    }
                    foreach (var camera in to)
                    {
                        store.Configs.RemoveAll(x => x.VehicleId == camera.VehicleId);
                        store.Configs.AddRange(from.Where(x => camera.VehicleChannels.Any(c => c.Channel == x.Channel))
                            .Select(x => new CameraConfig { VehicleId = camera.VehicleId, Channel = x.Channel, ChannelCategoryID = x.ChannelCategoryID, IsImage = x.IsImage, IsVideo = x.IsVideo }));
                    }
                    return true;
                }
            });

            app.MapGet("/api/camera/clip/{vehicleId}/{channel}.y4m", (long vehicleId, int channel) =>
                Results.Bytes(Clip(channel), "video/x-yuv4mpeg"));
        }

        private static (TrackedVehicle Vehicle, CameraChannels Camera) FindCamera(VehicleManagementStore vehicles, CameraStore store, string plate)
        {
            TrackedVehicle vehicle;
            lock (vehicles)
            {
                vehicle = vehicles.Vehicles.FirstOrDefault(x => x.IsVideoCam && x.VehiclePlate == plate);
            }
            return (vehicle, vehicle == null ? null : store.Cameras.FirstOrDefault(x => x.VehicleId == vehicle.VehicleId));
        }

        /// <summary>Two seconds of 64x48 raw video at 25 frames a second, growing lighter, its shade by the channel.</summary>
        private static byte[] Clip(int channel)
        {
            const int width = 64, height = 48, frames = 50;
            using var clip = new MemoryStream();
            var header = Encoding.ASCII.GetBytes($"YUV4MPEG2 W{width} H{height} F25:1 Ip A1:1 C420jpeg\n");
            clip.Write(header);
            var frame = Encoding.ASCII.GetBytes("FRAME\n");
            for (var i = 0; i < frames; i++)
            {
                clip.Write(frame);
                clip.Write(Enumerable.Repeat((byte)(16 + i * 4), width * height).ToArray());
                clip.Write(Enumerable.Repeat((byte)(channel * 28 % 256), width * height / 2).ToArray());
            }
            return clip.ToArray();
        }
    }

    /// <summary>The camera server's store: the cameras' channels and the streams started.</summary>
    public class CameraStore
    {
        public List<CameraChannels> Cameras { get; set; } = new List<CameraChannels>();

        public List<CameraStream> Streams { get; set; } = new List<CameraStream>();

        public List<CameraCategory> Categories { get; set; } = new List<CameraCategory>();

        public List<CameraConfig> Configs { get; set; } = new List<CameraConfig>();

        /// <summary>The name (category) set for the vehicle's channel; null when none is.</summary>
        public string CategoryName(long vehicleId, int channel)
        {
            var set = Configs.FirstOrDefault(x => x.VehicleId == vehicleId && x.Channel == channel);
            return set == null ? null : Categories.FirstOrDefault(x => x.ChannelCategoryID == set.ChannelCategoryID)?.Name;
        }

        public static CameraStore Load()
        {
            using var stream = typeof(CameraStore).Assembly.GetManifestResourceStream("ApiServer.camera-seed.json");
            return JsonSerializer.Deserialize<CameraStore>(stream, new JsonSerializerOptions(JsonSerializerDefaults.Web));
        }
    }

    public class CameraChannels
    {
        public long VehicleId { get; set; }

        public int CountImageChannel { get; set; }

        public int CountVideoChannel { get; set; }

        public List<int> Channels { get; set; } = new List<int>();

        public List<CameraChannel> VehicleChannels { get; set; } = new List<CameraChannel>();
    }

    public class CameraChannel
    {
        public int Channel { get; set; }

        public string ChannelName { get; set; }

        /// <summary>0: off, 2: disconnected.</summary>
        public int ChannelStatus { get; set; }
    }

    /// <summary>A channel name of a company.</summary>
    public class CameraCategory
    {
        public Guid ChannelCategoryID { get; set; }

        public int CompanyId { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }
    }

    /// <summary>What is set for a vehicle's channel: its name (category), images, video.</summary>
    public class CameraConfig
    {
        public long VehicleId { get; set; }

        public int Channel { get; set; }

        public Guid ChannelCategoryID { get; set; }

        public string ChannelCategoryName { get; set; }

        public bool IsImage { get; set; }

        public bool IsVideo { get; set; }
    }

    /// <summary>A live stream a user's session keeps going until Until.</summary>
    public class CameraStream
    {
        public string VehiclePlate { get; set; }

        public int Channel { get; set; }

        public string User { get; set; }

        public string Session { get; set; }

        public DateTime Until { get; set; }
    }
}
