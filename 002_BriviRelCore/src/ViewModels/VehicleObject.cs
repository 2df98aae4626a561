/*
 * Holds one vehicle's data for a view model: a checked flag, a numeric id, a plate, group text and
 * a private code. Each value sits in a private backing field and is written only through the
 * inherited SetProperty helper.
 */
using BriviRel.Entities;

namespace BriviRel.Core.ViewModels
{
    public class VehicleObject : BaseModel
    {
        /// <summary>
        /// Selection state kept alongside the vehicle fields; it is false until a caller sets it.
        /// </summary>
        private bool _isChecked;
        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                // Passing the field by ref lets SetProperty do the assignment itself, so writing
                // the field directly would bypass that helper.
                SetProperty(ref _isChecked, value);
            }
        }

        private long _vehicleID;
        public long VehicleId
        {
            get
            {
                return _vehicleID;
            }
            set
            {
                SetProperty(ref _vehicleID, value);
            }
        }

        private string _vehiclePlate;
        public string VehiclePlate
        {
            get
            {
                return _vehiclePlate;
            }
            set
            {
                SetProperty(ref _vehiclePlate, value);
            }
        }

        /// <summary>
        /// Groups are held as one string rather than a collection, so any splitting or joining
        /// happens outside this class.
        /// </summary>
        private string _vehicleGroups;
        public string VehicleGroups
        {
            get
            {
                return _vehicleGroups;
            }
            set
            {
                SetProperty(ref _vehicleGroups, value);
            }
        }

        private string _privateCode;
        public string PrivateCode
        {
            get
            {
                return _privateCode;
            }
            set
            {
                SetProperty(ref _privateCode, value);
            }
        }

    }
}
