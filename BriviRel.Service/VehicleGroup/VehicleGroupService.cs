/*
 * Sends each vehicle-group call as one request under api/vehiclegroup through RequestProvider and
 * ServiceBase.TryCallAsync. Only the user lookup uses GET with ids in the query string, and the
 * other calls POST their request object and read either the group list or a bool. The class holds
 * no fields of its own, so calls are independent of each other.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The vehicle groups through the API.</summary>
    public class VehicleGroupService : ServiceBase, IVehicleGroupService
    {
        public Task<List<VehicleGroupAssignModel>> GetListGroup(LoadListVehicleGroupRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<LoadListVehicleGroupRequest, List<VehicleGroupAssignModel>>("api/vehiclegroup/list", request));
        }

        public Task<List<UserVehicleGroupModel>> GetUserGroup(int companyId, Guid userId)
        {
            // The Guid is formatted with its default form, 32 hex digits in dash-separated groups,
            // and the company id as a plain integer.
            return TryCallAsync(() => RequestProvider.GetAsync<List<UserVehicleGroupModel>>($"api/vehiclegroup/users?companyId={companyId}&userId={userId}"));
        }

        public Task<bool> AddVehicleToGroup(AddVehicleToGroupRequest request)
        {
            // Adding and removing vehicles use separate paths; both take the group and the
            // vehicles in the request body and answer with a bool.
            return TryCallAsync(() => RequestProvider.PostAsync<AddVehicleToGroupRequest, bool>("api/vehiclegroup/addvehicles", request));
        }

        public Task<bool> DeleteVehicleFromGroup(DeleteVehicleFromGroupRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<DeleteVehicleFromGroupRequest, bool>("api/vehiclegroup/removevehicles", request));
        }

        public Task<bool> DeleteVehicleGroup(DeleteVehicleGroupRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<DeleteVehicleGroupRequest, bool>("api/vehiclegroup/delete", request));
        }

        public Task<bool> CreateNewGroup(AddNewVehicleGroupRequest request)
        {
            // A refusal, such as a name already in use, arrives only as false, and no reason is
            // passed back.
            return TryCallAsync(() => RequestProvider.PostAsync<AddNewVehicleGroupRequest, bool>("api/vehiclegroup/create", request));
        }

        public Task<bool> UpdateVehicleGroup(UpdateVehicleGroupRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<UpdateVehicleGroupRequest, bool>("api/vehiclegroup/update", request));
        }
    }
}
