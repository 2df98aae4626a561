/*
 * Holds one vehicle's display data; the three properties backed by private fields pass each new
 * value to BaseModel's SetProperty along with their own name, while the rest are plain
 * auto-properties with no such call.
 */
using System;
using System.Collections.Generic;
using BriviRel.Entities;
namespace BriviRel.Core.ViewModels
{
    public class VehicleHideModel : BaseModel
    {
        private bool isBGTForward;
        private string hiddenFlagsName;
        private DateTime _mCExpried;

        public long VehicleID { get; set; }
        public string VehiclePlate { get; set; }
        public string PrivateCode { get; set; }

        /// <summary>The colour of the row's text: the danger colour for vehicles whose fees are due.</summary>
        public Xamarin.Forms.Color Color { get; set; }

        public bool IsBGTForward
        {
            get
            {
                return this.isBGTForward;
            }
            set
            {
                this.SetProperty(ref this.isBGTForward, value, nameof(this.IsBGTForward));
            }
        }

        public string HiddenFlagsName
        {
            get
            {
                return this.hiddenFlagsName;
            }
            set
            {
                this.SetProperty(ref this.hiddenFlagsName, value, nameof(this.HiddenFlagsName));
            }
        }

        /// <summary>
        /// Being a DateTime value type, this stays at DateTime.MinValue until a value is assigned.
        /// </summary>
        public DateTime MCExpried 
        { 
            get 
            { 
                return this._mCExpried; 
            } 
            set 
            {
                this.SetProperty(ref this._mCExpried, value, nameof(this.MCExpried));

            } 
        }

        /// <summary>
        /// Null until assigned, since no list is created here, so readers must check before
        /// iterating.
        /// </summary>
        public List<int> GroupIDs { get; set; }
    }
}
