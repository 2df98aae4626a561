// Stand-in of the fleet server: the companies' vehicle groups (created, changed, deleted) and the
// vehicles put in or taken out of them (the vehicles' GroupIDs), kept in the store.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    /// <summary>api/vehiclegroup/*.</summary>
    public static class VehicleGroupRoutes
    {
        public record LoadListVehicleGroupRequest(int CompanyID, Guid UserID, List<long> IncludeVehicleIds);

        public record ChangeVehiclesRequest(int CompanyID, string GroupIDs, List<string> ListOfVehicleIDs, List<long> ListVehicleID);

        public record DeleteVehicleGroupRequest(int CompanyID, int GroupID);

        public record SaveVehicleGroupRequest(int CompanyID, int GroupID, string GroupName, string Name, int ParentGroupID, List<Guid> ListUserIds, List<Guid> ListUserAssign);

        public static void Map(WebApplication app, FleetStore fleet, VehicleManagementStore store)
        {
            // With IncludeVehicleIds, only the groups that hold one of these vehicles.
            app.MapPost("/api/vehiclegroup/list", (LoadListVehicleGroupRequest request) =>
            {
                lock (store)
                {
                    var include = request.IncludeVehicleIds ?? new List<long>();
                    var held = store.Vehicles.Where(x => include.Contains(x.VehicleId)).SelectMany(GroupIds).ToList();
                    return store.VehicleGroups
                        .Where(x => x.CompanyId == request.CompanyID && (include.Count == 0 || held.Contains(x.PK_VehicleGroupID)))
                        .ToList();
                }
            });

            app.MapGet("/api/vehiclegroup/users", (int companyId, Guid userId) =>
            {
                lock (fleet)
                {
                    return fleet.Users.Where(x => x.CompanyId == companyId)
                        .Select(x => new { UserID = x.UserId, x.UserName, x.FullName }).ToList();
                }
            });

            app.MapPost("/api/vehiclegroup/addvehicles", (ChangeVehiclesRequest request) =>
                ChangeVehicles(store, request, request.ListOfVehicleIDs?.Select(long.Parse), (groups, ids) => groups.Union(ids)));

            app.MapPost("/api/vehiclegroup/removevehicles", (ChangeVehiclesRequest request) =>
                ChangeVehicles(store, request, request.ListVehicleID, (groups, ids) => groups.Except(ids)));

            // The group's vehicles leave it; its children move to the top.
            app.MapPost("/api/vehiclegroup/delete", (DeleteVehicleGroupRequest request) =>
            {
                lock (store)
                {
                    var group = store.VehicleGroups.FirstOrDefault(x => x.CompanyId == request.CompanyID && x.PK_VehicleGroupID == request.GroupID);
                    if (group == null)
                    {
                        return false;
                    }
                    store.VehicleGroups.Remove(group);
                    store.VehicleGroups.Where(x => x.ParentVehicleGroupID == group.PK_VehicleGroupID).ToList().ForEach(x => x.ParentVehicleGroupID = 0);
                    foreach (var vehicle in store.Vehicles.Where(x => GroupIds(x).Contains(group.PK_VehicleGroupID)))
                    {
                        vehicle.GroupIDs = string.Join(",", GroupIds(vehicle).Where(x => x != group.PK_VehicleGroupID));
                    }
                    return true;
                }
            });

            // Refused when another group of the company has the name.
            app.MapPost("/api/vehiclegroup/create", (SaveVehicleGroupRequest request) =>
            {
                lock (store)
                {
                    if (string.IsNullOrWhiteSpace(request.GroupName) || NameUsed(store, request.CompanyID, request.GroupName, 0))
                    {
                        return false;
                    }
                    store.VehicleGroups.Add(new TrackedVehicleGroup
                    {
                        CompanyId = request.CompanyID,
                        PK_VehicleGroupID = store.VehicleGroups.Max(x => x.PK_VehicleGroupID) + 1,
                        ParentVehicleGroupID = request.ParentGroupID,
                        Name = request.GroupName,
                        ListUserAssigned = request.ListUserIds ?? new List<Guid>()
                    });
                    return true;
                }
            });

            app.MapPost("/api/vehiclegroup/update", (SaveVehicleGroupRequest request) =>
            {
                lock (store)
                {
                    var group = store.VehicleGroups.FirstOrDefault(x => x.CompanyId == request.CompanyID && x.PK_VehicleGroupID == request.GroupID);
                    if (group == null || string.IsNullOrWhiteSpace(request.Name) || NameUsed(store, request.CompanyID, request.Name, group.PK_VehicleGroupID))
                    {
                        return false;
                    }
                    group.Name = request.Name;
                    group.ParentVehicleGroupID = request.ParentGroupID;
                    group.ListUserAssigned = request.ListUserAssign ?? new List<Guid>();
                    return true;
                }
            });
        }

        private static List<int> GroupIds(TrackedVehicle vehicle)
        {
            return (vehicle.GroupIDs ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
        }

        private static bool NameUsed(VehicleManagementStore store, int companyId, string name, int groupId)
        {
            return store.VehicleGroups.Any(x => x.CompanyId == companyId && x.PK_VehicleGroupID != groupId && x.Name == name);
        }

        /// <summary>Changes the groups of the company's vehicles; false for no vehicle or a group of another company.</summary>
        private static bool ChangeVehicles(VehicleManagementStore store, ChangeVehiclesRequest request, IEnumerable<long> vehicleIds,
            Func<IEnumerable<int>, IEnumerable<int>, IEnumerable<int>> change)
        {
            lock (store)
            {
                var groupIds = (request.GroupIDs ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
                var ids = vehicleIds?.ToList() ?? new List<long>();
                var vehicles = store.Vehicles.Where(x => x.CompanyId == request.CompanyID && ids.Contains(x.VehicleId)).ToList();
                if (vehicles.Count == 0 || groupIds.Count == 0
                    || groupIds.Any(g => !store.VehicleGroups.Exists(x => x.CompanyId == request.CompanyID && x.PK_VehicleGroupID == g)))
                {
                    return false;
                }
                foreach (var vehicle in vehicles)
                {
                    vehicle.GroupIDs = string.Join(",", change(GroupIds(vehicle), groupIds).Distinct().OrderBy(x => x));
                }
                return true;
            }
        }
    }
}
