/*
 * Code-behind for a XAML-compiled Xamarin.Forms page whose constructor builds the page's controls.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BriviRel.Core.Resources;
using BriviRel.Core.ViewModels;
using BriviRel.Entities;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaintenanceHistoryPage : ContentPage
    {
        #region Properties

        #endregion

        #region Constructor

        public MaintenanceHistoryPage()
        {
            // Loads the compiled XAML markup, so elements declared there are null until this call
            // returns.
            InitializeComponent();
        }

        #endregion

        #region Methods
        #endregion
    }
}
