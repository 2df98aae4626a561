/*
 * Builds a cell template in which one centred label, kept on a single line, shows each bound item
 * as converter-produced text.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
	public partial class FuelsSummariesReportPage : ContentPage
	{
		private DataTemplate CreateSummaryLastLitsTemplate()
		{
			// The factory runs once per created cell, so no layout or label is shared.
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
				// Path "." binds the whole item rather than a property, so the converter receives
				// the entire row along with dataGrid.
				label.SetBinding(Label.TextProperty, new Binding(".",
					converter: (IValueConverter)FindStaticResource("SummaryLastLitsConverter"),
					converterParameter: dataGrid));
				label.VerticalOptions = LayoutOptions.FillAndExpand;
				label.VerticalTextAlignment = TextAlignment.Center;

				layout.Children.Add(label);
				return layout;
			});
		}
	}
}
