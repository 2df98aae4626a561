/*
 * Code-behind for a Xamarin.Forms content page whose only logic is loading its XAML-defined layout
 * when constructed.
 */
using BriviRel.Entities;
using BriviRel.ServiceHelpers;
using BriviRel.ServiceInterface;
using Prism.Plugin.Popups;
using Prism.Navigation;
using Microsoft.AppCenter.Crashes;
using Syncfusion.SfBusyIndicator.XForms;
using BriviRel.Entities.RequestModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BriviRel.Utilities.Class;
using BriviRel.Utilities.Controls;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaintenanceDetailPage : ContentPage
    {
        public MaintenanceDetailPage()
        {
            // Builds the page's elements from the XAML, compiled ahead of time per the class
            // attribute; named elements stay null until this call has run.
            InitializeComponent();
        }
    }
}
