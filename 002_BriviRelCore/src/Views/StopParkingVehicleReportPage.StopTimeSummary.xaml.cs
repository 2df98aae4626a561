/*
 * Builds a template for a total-stop-time summary cell: one centered, non-wrapping label in a
 * horizontal stack, its text taken from a converter.
 */
using Xamarin.Forms;

namespace BriviRel.Core.Views
{

	public partial class StopParkingVehicleReportPage : ContentPage
	{
		private DataTemplate CreateSummaryTotalTimeStopTemplate()
		{
			// The factory runs once per templated item, so each cell gets its own layout and
			// label.
			return new DataTemplate(() =>
			{
				var stackLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal
				};
				var label = new Label
				{
					FontSize = (double)FindStaticResource("FontSize10"),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Center,
					LineBreakMode = LineBreakMode.NoWrap
				};
				// Path "." binds the whole item, and the grid is passed as the converter
				// parameter.
				label.SetBinding(Label.TextProperty, new Binding(".",
					converter: (IValueConverter)FindStaticResource("SummaryTotalTimeStopConverter"),
					converterParameter: dataGrid));
				label.VerticalOptions = LayoutOptions.FillAndExpand;
				label.VerticalTextAlignment = TextAlignment.Center;
				stackLayout.Children.Add(label);
				return stackLayout;
			});
		}

	}
}
