using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;
using BriviRel.Entities.RequestEntity;

namespace BriviRel.Service.IService
{
    /// <summary>The AI camera's driver-behaviour reports.</summary>
    public interface IDriverBehaviorReportService
    {
        /// <summary>The counts of each behaviour per day and vehicle; null when the server gave no answer.</summary>
        Task<List<ImageStatisticsResponse>> GetListAIImageStatistics(ImageStatisticsRequest request);

        /// <summary>The images of the behaviours, per vehicle; null when the server gave no answer.</summary>
        Task<List<ImageStorageResponse>> GetListAIImageDetail(ImageStorageRequest request);
    }
}
