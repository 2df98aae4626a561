using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The camera server: the packages of the vehicles' cameras.</summary>
    public interface IStreamCameraService
    {
        /// <summary>The packages of the cameras of the plates; null when the server gave no answer.</summary>
        Task<ResponseBaseModel<List<PackageBACameraData>>> GetPackageByXnPlate(PackageBACameraRequest request);
    }
}
