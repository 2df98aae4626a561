/*
 * Declares the contract for a company's camera channel categories and for per-vehicle channel
 * setups. Categories are listed by company and language, and each add, edit or delete takes its
 * own request type and returns a CameraChannelCategoryResult. Vehicle setups are fetched as one
 * response and saved, reset or copied with bool results.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The camera server's channel names (categories) of a company and the vehicles' channel setups.</summary>
    public interface IChangeCameraChannelService
    {
        Task<List<CameraChannelCategoryResponse>> GetListCameraChannelCategory(int companyId, int languageId);

        Task<CameraChannelCategoryResult> AddCameraChannelCategory(AddCameraChannelCategoryRequest request);

        Task<CameraChannelCategoryResult> EditCameraChannelCategory(EditCameraChannelCategoryRequest request);

        Task<CameraChannelCategoryResult> DeleteCameraChannelCategory(DeleteCameraChannelCategoryRequest request);

        Task<VehicleCameraConfigResponse> GetListVehicleCameraConfig(VehicleCameraConfigRequest request);

        Task<bool> SaveVehicleCameraConfig(AddVehicleCameraConfigRequest request);

        Task<bool> ResetVehicleCameraConfig(DeleteVehicleCameraConfigRequest request);

        Task<bool> CopyVehicleCameraConfig(CopyVehicleCameraConfigRequest request);
    }
}
