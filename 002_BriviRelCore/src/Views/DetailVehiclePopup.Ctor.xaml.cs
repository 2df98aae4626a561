/*
 * Builds a popup page and a template for a horizontal features grid. The template shows each row's
 * "FeaturesItem" list as 90×100 tiles and sends taps to a command on the popup's own view model.
 */
using Prism.Navigation;
using Rg.Plugins.Popup.Pages;
using Syncfusion.SfChart.XForms;

using Syncfusion.SfDataGrid.XForms;
using Sharpnado.Presentation.Forms.RenderedViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class DetailVehiclePopup : PopupPage
    {
	    public DetailVehiclePopup ()
		{
			// Loads the XAML-declared layout, which must exist before any bindings set later can
			// resolve.
			InitializeComponent ();
		}

        private DataTemplate CreateFeaturesTemplate(DataTemplate featureItemTemplate)
        {
            // The factory lambda runs once per templated item, so each item gets its own Grid and
            // list rather than sharing one instance.
            return new DataTemplate(() =>
            {
                var grid = new Xamarin.Forms.Grid();

                var featuresList = new HorizontalListView();
                featuresList.SetValue(View.MarginProperty, new Thickness(10, 0, 10, 0));
                featuresList.SetValue(HorizontalListView.CollectionPaddingProperty, new Thickness(0));
                // With the grid layout, three columns of 90-wide tiles spaced 10 apart need about
                // 290 units plus the 20 of side margins.
                featuresList.ColumnCount = 3;
                featuresList.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
                featuresList.SetValue(HorizontalListView.ItemHeightProperty, 100d);
                featuresList.SetValue(HorizontalListView.ItemSpacingProperty, 10);
                featuresList.SetValue(HorizontalListView.ItemWidthProperty, 90d);
                // The path resolves against the templated item's binding context, not the popup's.
                featuresList.SetBinding(HorizontalListView.ItemsSourceProperty, new Binding("FeaturesItem", BindingMode.OneWay));
                featuresList.SetValue(HorizontalListView.ListLayoutProperty, HorizontalListViewLayout.Grid);
                featuresList.SnapStyle = SnapStyle.Center;
                // Source is the popup itself, so taps reach its view model's command instead of
                // looking it up on the item.
                featuresList.SetBinding(HorizontalListView.TapCommandProperty, new Binding("BindingContext.NavigativeCommand", source: this));
                featuresList.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
                featuresList.SetValue(HorizontalListView.ItemTemplateProperty, featureItemTemplate);

                grid.Children.Add(featuresList);
                return grid;
            });
        }
    }
}
