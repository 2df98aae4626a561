/*
 * Builds the spinner shown while the user list loads more items: a 30-by-30 indicator tied to
 * listViewUser's IsBusy, wrapped in a padded grid.
 */
using Syncfusion.ListView.XForms;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RankDriverPage : ContentPage
	{
		public RankDriverPage()
		{
			InitializeComponent();
		}

		private object CreateLoadMoreView()
		{
			var indicator = new LoadMoreIndicator
			{
				HeightRequest = 30,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 30
			};
			// Running state and visibility both follow IsBusy, so when the list is idle the
			// spinner is hidden rather than left frozen on screen.
			indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", source: listViewUser));
			indicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", source: listViewUser));
			// As a dynamic resource, the color follows PrimaryColor even if that resource is
			// replaced at runtime.
			indicator.SetDynamicResource(ActivityIndicator.ColorProperty, "PrimaryColor");

			var grid = new Grid
			{
				Padding = new Thickness(3),
				HeightRequest = 30,
				WidthRequest = 30
			};
			grid.Children.Add(indicator);
			return grid;
		}
	}
}
