/*
 * Builds the popup's feature pages, each a Grid wrapping a horizontal list laid out as a
 * three-column grid of 90 by 100 items. Every list takes its items from FeaturesItem and sends
 * taps to NavigativeCommand. The first two pages are built the same way, while the third also
 * supplies its own item template.
 */
using BriviRel.Service.Helpers;
using Rg.Plugins.Popup.Pages;
using Sharpnado.Presentation.Forms.RenderedViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListMenuPopupPage : PopupPage
    {
        public ListMenuPopupPage()
        {
            InitializeComponent();
            // Makes `list` resolve its bindings against the popup page itself.
            list.BindingContext = this;
        }

        private object LoadFirstFeaturesPage()
        {
            var grid = new Grid();
            grid.Children.Add(CreateFeaturesList());
            return grid;
        }

        private object LoadSecondFeaturesPage()
        {
            var grid = new Grid();
            grid.Children.Add(CreateFeaturesList());
            return grid;
        }

        private object LoadThirdFeaturesPage()
        {
            var featuresList = CreateFeaturesList();
            // The DataTemplate calls LoadFeatureItemTemplate to create each item's view.
            featuresList.ItemTemplate = new DataTemplate(LoadFeatureItemTemplate);

            var grid = new Grid();
            grid.Children.Add(featuresList);
            return grid;
        }

        private HorizontalListView CreateFeaturesList()
        {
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
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // OneWay means the list follows changes to FeaturesItem on its binding context but
            // never writes back to it.
            featuresList.SetBinding(HorizontalListView.ItemsSourceProperty,
                new Binding("FeaturesItem", BindingMode.OneWay));
            // Because the source is the page, the command is read from the page's BindingContext,
            // not from the list's own context.
            featuresList.SetBinding(HorizontalListView.TapCommandProperty,
                new Binding("BindingContext.NavigativeCommand", source: this));

            return featuresList;
        }
    }
}
