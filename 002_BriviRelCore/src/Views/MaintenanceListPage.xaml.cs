/*
 * Xamarin.Forms page whose XAML layout is compiled at build time rather than parsed at runtime.
 */
using BriviRel.Entities;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaintenanceListPage : ContentPage
    {
        public MaintenanceListPage()
        {
            // Builds the page's controls from its XAML; they are null until this runs.
            InitializeComponent();
        }
    }
}
