/*
 * Builds a data template for the popup's feature section: each time the template is instantiated,
 * it creates a three-column grid of horizontally scrolling icon cells inside a Grid. Items come
 * from the templated object's data, while taps go to a command on the popup page's own view model.
 */
using BriviRel.Core.Controls;using BriviRel.Core.Effects;using BriviRel.Core.ViewModels;using BriviRel.Core.Views;using BriviRel.Entities;using BriviRel.Service;using BriviRel.Utilities;
using Prism.Commands;
using Prism.Services;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Sharpnado.Presentation.Forms.RenderedViews;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views{	[XamlFilePath("Views\\ListVehicle\\DetailVehiclePopup.xaml")]	public partial class DetailVehiclePopup : PopupPage	{
		private DataTemplate CreateFeaturesTemplate()
		{
			return new DataTemplate(() =>
			{
				// Every cell is made by CreateVehicleIconCell, at a fixed size of 90 by 100.
				var featuresList = new HorizontalListView
				{
					Margin = new Thickness(10d, 0d, 10d, 0d),
					CollectionPadding = new Thickness(0d),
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
				// The path is resolved against whatever object the template is bound to, not the
				// page.
				featuresList.SetBinding(HorizontalListView.ItemsSourceProperty, new Binding("FeaturesItem", BindingMode.OneWay));
				// Setting the page as the binding source makes the path use the page's view model
				// instead of the templated item.
				featuresList.SetBinding(HorizontalListView.TapCommandProperty, new Binding("BindingContext.NavigativeCommand", source: this));

				var grid = new Grid();
				grid.Children.Add(featuresList);
				return grid;
			});
		}
	}}
