using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BriviRel.Entities
{
    /// <summary>A vehicle group as the group screens show it: its parent, the users it is given to, ticked or not.</summary>
    public class VehicleGroupAssignModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int PK_VehicleGroupID { get; set; }

        /// <summary>The parent group; 0 for none.</summary>
        public int ParentVehicleGroupID { get; set; }

        public string Name { get; set; }

        /// <summary>The users the group is given to.</summary>
        public List<Guid> ListUserAssigned { get; set; } = new List<Guid>();

        public bool IsEdit { get; set; }

        private bool isSelected;
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (isSelected != value)
                {
                    isSelected = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
                }
            }
        }
    }

    /// <summary>A user of the company whom a vehicle group may be given to.</summary>
    public class UserVehicleGroupModel
    {
        public Guid UserID { get; set; }

        public string UserName { get; set; }

        public string FullName { get; set; }
    }

    /// <summary>Asks for the company's vehicle groups; with IncludeVehicleIds, only the groups holding one of them.</summary>
    public class LoadListVehicleGroupRequest
    {
        public int CompanyID { get; set; }

        public Guid UserID { get; set; }

        public List<int> ExcludeListGroupID { get; set; }

        public List<long> IncludeVehicleIds { get; set; }
    }

    /// <summary>Puts the vehicles in the groups (GroupIDs joined by commas).</summary>
    public class AddVehicleToGroupRequest
    {
        public int CompanyID { get; set; }

        public Guid UserID { get; set; }

        public string GroupIDs { get; set; }

        public List<string> ListOfVehicleIDs { get; set; }
    }

    /// <summary>Takes the vehicles out of the groups (GroupIDs joined by commas).</summary>
    public class DeleteVehicleFromGroupRequest
    {
        public int CompanyID { get; set; }

        public Guid UserID { get; set; }

        public string GroupIDs { get; set; }

        public List<long> ListVehicleID { get; set; }
    }

    /// <summary>Deletes a vehicle group.</summary>
    public class DeleteVehicleGroupRequest
    {
        public int CompanyID { get; set; }

        public Guid UserID { get; set; }

        public int GroupID { get; set; }
    }

    /// <summary>Creates a vehicle group under a parent (0 for none), given to the users.</summary>
    public class AddNewVehicleGroupRequest
    {
        public int CompanyID { get; set; }

        public Guid UserID { get; set; }

        public string GroupName { get; set; }

        public int ParentGroupID { get; set; }

        public List<Guid> ListUserIds { get; set; }
    }

    /// <summary>Renames a vehicle group, moves it under a parent and gives it to the users.</summary>
    public class UpdateVehicleGroupRequest
    {
        public int CompanyID { get; set; }

        public Guid UserID { get; set; }

        public int GroupID { get; set; }

        public string Name { get; set; }

        public int ParentGroupID { get; set; }

        public List<Guid> ListUserAssign { get; set; }
    }
}
