/*
 * Code-behind for a XAML content view, compiled at build time, that only loads its declared
 * layout.
 */
using BriviRel.Core.ViewModels;
using BriviRel.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InsuranceInfor : ContentView
    {
        public InsuranceInfor()
        {
            // Builds the controls declared in the XAML; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
