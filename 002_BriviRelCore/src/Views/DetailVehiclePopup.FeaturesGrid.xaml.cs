/*
 * Builds the popup's features section in code as a grid wrapping a three-column horizontal list of
 * vehicle icon cells, fed by the bound FeaturesItem collection.
 */
using Rg.Plugins.Popup.Pages;
using Sharpnado.Presentation.Forms.RenderedViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class DetailVehiclePopup : PopupPage
    {
        private object LoadFeaturesTemplate()
        {
            var grid = new Grid();
            var featuresList = new HorizontalListView
            {
                Margin = new Thickness(10, 0, 10, 0),
                CollectionPadding = new Thickness(0),
                ColumnCount = 3,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemHeight = 100,
                ItemSpacing = 10,
                ItemWidth = 90,
                ListLayout = HorizontalListViewLayout.Grid,
                SnapStyle = SnapStyle.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = new DataTemplate(CreateVehicleIconCell)
            };
            // The path resolves against the list's inherited BindingContext, and OneWay means
            // collection changes flow in but nothing is written back.
            featuresList.SetBinding(HorizontalListView.ItemsSourceProperty, "FeaturesItem", BindingMode.OneWay);
            // Using the page as source reads the command from the page's BindingContext.
            featuresList.SetBinding(HorizontalListView.TapCommandProperty, new Binding("BindingContext.NavigativeCommand", source: this));
            grid.Children.Add(featuresList);
            return grid;
        }
    }
}
