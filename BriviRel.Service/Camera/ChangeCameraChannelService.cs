/*
 * Wraps the camera channel category endpoints and the per-vehicle camera setup endpoints through
 * TryCallAsync. The two list calls turn a null result into an empty list or an empty response
 * object, so callers can bind the result without null checks. The category add, edit and delete
 * calls pass CameraChannelCategoryResult.Error as the fallback, so a failed call reads as an
 * error. The setup save, reset and copy calls give false on failure.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The channel names and setups through the API; a call that fails gives an empty list, Error or false.</summary>
    public class ChangeCameraChannelService : ServiceBase, IChangeCameraChannelService
    {
        public async Task<List<CameraChannelCategoryResponse>> GetListCameraChannelCategory(int companyId, int languageId)
        {
            // The ?? also covers a body that is the JSON literal null, which DeserializeObject
            // reads as null.
            return await TryCallAsync(() => RequestProvider.GetAsync<List<CameraChannelCategoryResponse>>($"api/camera/channelcategory/list?companyId={companyId}&languageId={languageId}"))
                ?? new List<CameraChannelCategoryResponse>();
        }

        public Task<CameraChannelCategoryResult> AddCameraChannelCategory(AddCameraChannelCategoryRequest request)
        {
            // Error is given as the fallback, so no answer or an unreadable body comes back as an
            // error result.
            return TryCallAsync(() => RequestProvider.PostAsync<AddCameraChannelCategoryRequest, CameraChannelCategoryResult>("api/camera/channelcategory/add", request), CameraChannelCategoryResult.Error);
        }

        public Task<CameraChannelCategoryResult> EditCameraChannelCategory(EditCameraChannelCategoryRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<EditCameraChannelCategoryRequest, CameraChannelCategoryResult>("api/camera/channelcategory/edit", request), CameraChannelCategoryResult.Error);
        }

        public Task<CameraChannelCategoryResult> DeleteCameraChannelCategory(DeleteCameraChannelCategoryRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<DeleteCameraChannelCategoryRequest, CameraChannelCategoryResult>("api/camera/channelcategory/delete", request), CameraChannelCategoryResult.Error);
        }

        public async Task<VehicleCameraConfigResponse> GetListVehicleCameraConfig(VehicleCameraConfigRequest request)
        {
            // An empty response object replaces null, whether the call failed or the body was
            // null.
            return await TryCallAsync(() => RequestProvider.PostAsync<VehicleCameraConfigRequest, VehicleCameraConfigResponse>("api/camera/config/list", request))
                ?? new VehicleCameraConfigResponse();
        }

        public Task<bool> SaveVehicleCameraConfig(AddVehicleCameraConfigRequest request)
        {
            // False covers both a refusal and a failed call, and the caller cannot tell the two
            // apart.
            return TryCallAsync(() => RequestProvider.PostAsync<AddVehicleCameraConfigRequest, bool>("api/camera/config/save", request));
        }

        public Task<bool> ResetVehicleCameraConfig(DeleteVehicleCameraConfigRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<DeleteVehicleCameraConfigRequest, bool>("api/camera/config/reset", request));
        }

        public Task<bool> CopyVehicleCameraConfig(CopyVehicleCameraConfigRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<CopyVehicleCameraConfigRequest, bool>("api/camera/config/copy", request));
        }
    }
}
