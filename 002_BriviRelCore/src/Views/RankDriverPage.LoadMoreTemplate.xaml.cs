/*
 * Builds the load-more row template for a list: a small padded grid holding a spinner that runs
 * and shows only while the element named listView reports IsBusy.
 */
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class RankDriverPage : ContentPage
    {
        private DataTemplate CreateLoadMoreTemplate()
        {
            // The factory runs on every instantiation, so each load-more row gets its own grid and
            // indicator.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(3),
                    HeightRequest = 30,
                    WidthRequest = 30
                };

                var loadMoreIndicator = new LoadMoreIndicator
                {
                    HeightRequest = 30,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 30
                };

                // The named element must already exist when the template is instantiated.
                var listViewSource = this.FindByName<View>("listView");
                loadMoreIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", source: listViewSource));
                loadMoreIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", source: listViewSource));
                // Dynamic, so later changes to PrimaryColor recolour the spinner.
                loadMoreIndicator.SetDynamicResource(ActivityIndicator.ColorProperty, "PrimaryColor");

                grid.Children.Add(loadMoreIndicator);
                return grid;
            });
        }
    }
}
