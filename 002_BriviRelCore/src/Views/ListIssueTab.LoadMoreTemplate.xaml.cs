/*
 * Builds a small fixed-size grid that holds a loading spinner, and returns it as an untyped
 * object.
 */
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
	public partial class ListIssueTab : ContentView
	{
		private object LoadDataTemplate()
		{
			var grid = new Grid
			{
				Padding = new Thickness(3.0),
				HeightRequest = 30.0,
				WidthRequest = 30.0
			};

			var loadMoreIndicator = new LoadMoreIndicator
			{
				HeightRequest = 30.0
			};
			// Running and visibility both bind to listView's IsBusy, so the spinner shows and
			// spins only while the list is busy.
			loadMoreIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", source: listView));
			loadMoreIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", source: listView));
			loadMoreIndicator.VerticalOptions = LayoutOptions.Center;
			loadMoreIndicator.WidthRequest = 30.0;
			// A dynamic resource, unlike a one-time lookup, follows later changes to PrimaryColor.
			loadMoreIndicator.SetDynamicResource(ActivityIndicator.ColorProperty, "PrimaryColor");

			grid.Children.Add(loadMoreIndicator);
			return grid;
		}
	}
}
