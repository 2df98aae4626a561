/*
 * Builds a start-time cell template that shows one StartTime as a time line over a date line, with
 * font size and converters looked up in page resources, then application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class SpeedOversReportPage : ContentPage
	{

		private DataTemplate CreateStartTimeTemplate()
		{
			// The factory runs for each realized cell, so each cell gets its own labels.
			return new DataTemplate(() =>
			{
				var layout = new StackLayout { Spacing = 1 };

				// A bottom-aligned time over a top-aligned date keeps both lines together in the
				// middle of the cell.
				var timeLabel = new Label
				{
					FontSize = (double)FindResource("FontSize10"),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.End
				};
				// Both labels bind StartTime, and only the converter differs.
				timeLabel.SetBinding(Label.TextProperty, new Binding("StartTime", converter: (IValueConverter)FindResource("TimeConverter")));
				layout.Children.Add(timeLabel);

				var dateLabel = new Label
				{
					FontSize = (double)FindResource("FontSize10"),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Start
				};
				dateLabel.SetBinding(Label.TextProperty, new Binding("StartTime", converter: (IValueConverter)FindResource("DateConverter")));
				layout.Children.Add(dateLabel);

				return layout;
			});
		}

		private object FindResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value;
			}
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			{
				return value;
			}
			// A key missing from both dictionaries yields null, so the (double) casts above would
			// throw.
			return null;
		}
	}
}
