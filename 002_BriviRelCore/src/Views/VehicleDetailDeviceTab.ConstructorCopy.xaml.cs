/*
 * Supplies the parameterless constructor of the partial VehicleDetailDeviceTab view, which only
 * builds the content defined in its XAML.
 */
using BriviRel.Core.Constant;
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using BriviRel.Utilities.Entities;
using BriviRel.Core.Models;
using BriviRel.Service;
using BriviRel.Utilities.Common;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class VehicleDetailDeviceTab : ContentView
    {
        public VehicleDetailDeviceTab()
        {
            // Named XAML elements stay null until this generated call runs, so any code using them
            // must come after it.
            InitializeComponent();
        }
    }

}
