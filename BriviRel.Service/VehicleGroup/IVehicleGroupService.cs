using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The company's vehicle groups: listed, created, changed, deleted, and the vehicles put in or taken out.</summary>
    public interface IVehicleGroupService
    {
        /// <summary>The groups; null when the server gave no answer.</summary>
        Task<List<VehicleGroupAssignModel>> GetListGroup(LoadListVehicleGroupRequest request);

        /// <summary>The company's users a group may be given to; null when the server gave no answer.</summary>
        Task<List<UserVehicleGroupModel>> GetUserGroup(int companyId, Guid userId);

        /// <summary>False when the server refused or gave no answer.</summary>
        Task<bool> AddVehicleToGroup(AddVehicleToGroupRequest request);

        /// <summary>False when the server refused or gave no answer.</summary>
        Task<bool> DeleteVehicleFromGroup(DeleteVehicleFromGroupRequest request);

        /// <summary>False when the server refused or gave no answer.</summary>
        Task<bool> DeleteVehicleGroup(DeleteVehicleGroupRequest request);

        /// <summary>False when the server refused (a name already used) or gave no answer.</summary>
        Task<bool> CreateNewGroup(AddNewVehicleGroupRequest request);

        /// <summary>False when the server refused or gave no answer.</summary>
        Task<bool> UpdateVehicleGroup(UpdateVehicleGroupRequest request);
    }
}
