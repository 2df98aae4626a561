/*
 * Posts the statistics and image-detail requests to two api/aicam paths through TryCallAsync, with
 * no fallback value. Its interface lives in BriviRel.Service.IService, which the using brings in,
 * while this class stays in BriviRel.Service.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;
using BriviRel.Entities.RequestEntity;
using BriviRel.Service.IService;

namespace BriviRel.Service
{
    /// <summary>The AI camera's driver-behaviour reports through the API.</summary>
    public class DriverBehaviorReportService : ServiceBase, IDriverBehaviorReportService
    {
        public Task<List<ImageStatisticsResponse>> GetListAIImageStatistics(ImageStatisticsRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<ImageStatisticsRequest, List<ImageStatisticsResponse>>("api/aicam/statistics", request));
        }

        public Task<List<ImageStorageResponse>> GetListAIImageDetail(ImageStorageRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<ImageStorageRequest, List<ImageStorageResponse>>("api/aicam/images", request));
        }
    }
}
