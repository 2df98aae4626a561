using System.Collections.Generic;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
	public partial class FuelsSummariesReportPage : ContentPage
	{
		private DataTemplate CreateSummaryLastLitsTemplate()
		{
			// The factory runs once per summary cell, so each cell gets its own layout and label.
			return new DataTemplate(() =>
			{
				var layout = new StackLayout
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
				// Binds to the row context itself; the converter gets the grid as its parameter so
				// it can compute the total from the grid rather than from this cell's value.
				label.SetBinding(Label.TextProperty, new Binding(".",
					converter: (IValueConverter)FindStaticResource("SummaryLastLitsConverter"),
					converterParameter: dataGrid));
				label.VerticalOptions = LayoutOptions.FillAndExpand;
				label.VerticalTextAlignment = TextAlignment.Center;

				layout.Children.Add(label);
				return layout;
			});
		}

		/// <summary>
		/// Looks up the key in the page's own resources first, then the application's, so a page
		/// entry shadows an app-wide one. A key missing from both throws instead of returning null.
		/// </summary>
		private object FindStaticResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value;
			}
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			{
				return value;
			}
			throw new KeyNotFoundException($"StaticResource not found for key {key}");
		}
	}
}
