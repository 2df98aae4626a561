using BriviRel.Entities;
using Prism.Mvvm;

namespace BriviRel.Core.Models
{
    /// <summary>A row of VehicleGroupLookUp: the group, how many vehicles it holds, and whether it is ticked.</summary>
    public class VehicleGroupLookUpItem : BindableBase
    {
        public VehicleGroupModel Group { get; set; }

        public string Name => Group.Name;

        public int NumberOfVehicle { get; set; }

        private bool isSelected;
        public bool IsSelected
        {
            get => isSelected;
            set => SetProperty(ref isSelected, value);
        }
    }
}
