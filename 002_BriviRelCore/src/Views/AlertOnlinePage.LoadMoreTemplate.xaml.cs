/*
 * Builds the list's load-more footer template: a small padded grid holding a spinner tied to
 * listView's busy state.
 */
namespace BriviRel.Core.Views
{
    using Syncfusion.ListView.XForms;
    using Xamarin.Forms;

    public partial class AlertOnlinePage : ContentPage
    {
        private DataTemplate LoadDataTemplate()
        {
            // The factory runs for each created instance, so every footer gets its own grid and
            // indicator.
            return new DataTemplate(() =>
            {
                Grid grid = new Grid
                {
                    Padding = new Thickness(5),
                    HeightRequest = 30,
                    WidthRequest = 30
                };
                LoadMoreIndicator indicator = new LoadMoreIndicator
                {
                    HeightRequest = 30,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 30,
                    Color = ((Color)Application.Current.Resources["PrimaryColor"])
                };
                // Both bindings read listView's IsBusy, so the indicator spins and shows only
                // while it is true.
                indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", source: listView));
                indicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", source: listView));
                grid.Children.Add(indicator);
                return grid;
            });
        }
    }
}
