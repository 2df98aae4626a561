/*
 * Builds the template shown for the list's load-more row: a small spinner inside a padded grid.
 * The spinner is bound to IsBusy on listInprocess, so it runs and shows only while that source
 * reports busy.
 */
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class IssueListView : ContentView
    {
        private DataTemplate CreateLoadMoreTemplate()
        {
            // The factory runs once for each view the template creates, so each gets its own
            // indicator and bindings.
            return new DataTemplate(() =>
            {
                var loadMoreIndicator = new LoadMoreIndicator
                {
                    HeightRequest = 30,
                    WidthRequest = 30,
                    VerticalOptions = LayoutOptions.Center,
                    Color = (Color)Application.Current.Resources["PrimaryColor"]
                };
                // Both properties use the same binding, so the spinner is hidden whenever it is
                // not running.
                loadMoreIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", source: listInprocess));
                loadMoreIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", source: listInprocess));

                // The grid's 30 by 30 size and padding of 3 set the row's footprint around the
                // spinner.
                var container = new Grid
                {
                    Padding = new Thickness(3),
                    HeightRequest = 30,
                    WidthRequest = 30
                };
                container.Children.Add(loadMoreIndicator);
                return container;
            });
        }
    }
}
