/*
 * Defines the parameterless constructor of a Xamarin.Forms page whose XAML layout is compiled at
 * build time.
 */
using BriviRel.Core.Entities;
using BriviRel.Core.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Soloution = Syncfusion;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FuelsSummariesTotalDetailReportPage : ContentPage
    {
        #region Constructors

        public FuelsSummariesTotalDetailReportPage()
        {
            // Builds the XAML-defined layout; named elements are unset until this runs.
            InitializeComponent();
        }

        #endregion
    }
}
