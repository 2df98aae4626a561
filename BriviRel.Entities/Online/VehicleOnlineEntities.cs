using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BriviRel.Entities
{
    /// <summary>A group of vehicles of a company.</summary>
    public class VehicleGroupModel
    {
        public int PK_VehicleGroupID { get; set; }

        public string Name { get; set; }
    }

    /// <summary>A vehicle as the pages that pick several receive it; a row of their lists, ticked or not.</summary>
    public class CameraLookUpVehicleModel : Vehicle, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The channels of the vehicle's camera.</summary>
        public List<int> Channels { get; set; }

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

    /// <summary>Asks the server for the vehicles online that a user of a company sees.</summary>
    public class VehicleOnlineRequest
    {
        public Guid UserID { get; set; }

        public int CompanyID { get; set; }

        public int XnCode { get; set; }

        public UserType UserType { get; set; }

        public int CompanyType { get; set; }

        public int AppID { get; set; }
    }

    /// <summary>One setting of a company that changes how the online screens behave.</summary>
    public class CompanyConfiguration
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }

    /// <summary>The camera package of a vehicle with a camera; its plate ends in "_C".</summary>
    public class PackageBACameraDataCompact
    {
        public string IMEI { get; set; }

        public ServerServiceInfo ServerServiceInfoEnt { get; set; }

        /// <summary>The camera's plate: the vehicle's plate ending "_C".</summary>
        public string VehiclePlate { get; set; }

        public int XNCode { get; set; }
    }

    /// <summary>A camera package as the camera server answers it.</summary>
    public class PackageBACameraData : PackageBACameraDataCompact
    {
    }

    /// <summary>Asks the camera server for the packages of the vehicles' cameras.</summary>
    public class PackageBACameraRequest
    {
        public List<string> LstPlate { get; set; }

        public int XNCode { get; set; }

        public int SystemType { get; set; }

        public List<long> LstVehicleID { get; set; }
    }

    /// <summary>A point whose address is asked.</summary>
    public class GeocodeRequest
    {
        public double Lat { get; set; }

        public double Lng { get; set; }
    }
}
