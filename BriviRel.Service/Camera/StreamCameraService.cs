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
    }
}
