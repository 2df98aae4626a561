/*
 * Builds the popup's features section: a three-column grid-layout horizontal list of 90×100 icon
 * cells, wrapped in a Grid and returned for the page to place.
 */
using BriviRel.Core.Views;
using Rg.Plugins.Popup.Pages;
using Sharpnado.Presentation.Forms.RenderedViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class DetailVehiclePopup : PopupPage
    {
        private View CreateFeaturesView()
        {
            var grid = new Grid();

            var listView = new HorizontalListView
            {
                Margin = new Thickness(10, 0, 10, 0),
                CollectionPadding = new Thickness(0),
                ColumnCount = 3,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemHeight = 100d,
                ItemSpacing = 10,
                ItemWidth = 90d,
                ListLayout = HorizontalListViewLayout.Grid,
                SnapStyle = SnapStyle.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = new DataTemplate(CreateVehicleIconCell)
            };

            // The items come from FeaturesItem on the inherited BindingContext and update only
            // from source to list.
            listView.SetBinding(HorizontalListView.ItemsSourceProperty, new Binding("FeaturesItem", BindingMode.OneWay));
            // With the page itself as source, the tap command resolves through the page's
            // BindingContext, whatever context the list view inherits.
            listView.SetBinding(HorizontalListView.TapCommandProperty, new Binding("BindingContext.NavigativeCommand", source: this));

            grid.Children.Add(listView);
            return grid;
        }
    }
}
