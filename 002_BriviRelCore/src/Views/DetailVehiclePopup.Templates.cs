using BriviRel.Core.ViewModels;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    /// <summary>
    /// The named views InitializeComponent fills, the loaders of the sheet's item templates and the
    /// background tap's handler.
    /// </summary>
    public partial class DetailVehiclePopup : PopupPage
    {
        private DetailVehiclePopup root;
        private Label lbSetting;
        private Label lblCamera;
        private Label lblReport;
        private Label lblFeatures;
        private IndicatorView indicatorFavourites;
        private IndicatorView indicatorCamera;
        private IndicatorView indicatorReport;
        private IndicatorView indicatorFeatures;

        /// <summary>A tap beside the sheet closes it, as its close button does.</summary>
        private void PopupPage_BackgroundClicked(object sender, System.EventArgs e)
        {
            (BindingContext as VehicleInfoViewModel)?.CloseCommand.Execute(null);
        }

        /// <summary>Loads a page of a feature carousel: a grid of the page's FeaturesItem.</summary>
        private class FeaturesTemplate
        {
            public DetailVehiclePopup root;
            public object[] parentValues;

            public virtual object LoadDataTemplate() => root.LoadFeaturesTemplate();
        }

        private class CameraTemplate : FeaturesTemplate { }

        private class ReportTemplate : FeaturesTemplate { }

        private class FavouriteMenuTemplate : FeaturesTemplate { }

        /// <summary>Loads a cell of the favourites row: the item's icon over its name.</summary>
        private class ListFavouritesTemplate : FeaturesTemplate
        {
            public override object LoadDataTemplate() => root.CreateVehicleIconCell();
        }
    }
}
