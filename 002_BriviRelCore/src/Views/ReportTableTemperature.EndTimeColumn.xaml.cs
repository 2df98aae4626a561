/*
 * Builds a table cell template that shows a row's EndTime as two stacked labels, the upper passed
 * through the TimeConverter resource and the lower through DateConverter. Fonts and converters
 * come from a lookup that checks the page's resources before the application's.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
	public partial class ReportTableTemperature : ContentPage
	{
		private DataTemplate CreateEndTimeCellTemplate()
		{
			// The factory runs for each cell created, so every cell gets its own labels and
			// repeats the resource lookups.
			return new DataTemplate(() =>
			{
				var layout = new StackLayout
				{
					Spacing = 1
				};

				// End alignment here and Start on the lower label pull both lines toward the
				// cell's middle.
				var timeLabel = new Label
				{
					FontSize = (double)FindStaticResource("FontSize10"),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.End
				};
				timeLabel.SetBinding(Label.TextProperty, new Binding("EndTime", converter: (IValueConverter)FindStaticResource("TimeConverter")));
				layout.Children.Add(timeLabel);

				var dateLabel = new Label
				{
					FontSize = (double)FindStaticResource("FontSize10"),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Start
				};
				dateLabel.SetBinding(Label.TextProperty, new Binding("EndTime", converter: (IValueConverter)FindStaticResource("DateConverter")));
				layout.Children.Add(dateLabel);

				return layout;
			});
		}

		private object FindStaticResource(string key)
		{
			// A key defined on the page overrides one with the same name in application resources.
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value;
			}
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			{
				return value;
			}
			// A missing key throws instead of returning null.
			throw new KeyNotFoundException($"StaticResource not found for key {key}");
		}
	}
}
