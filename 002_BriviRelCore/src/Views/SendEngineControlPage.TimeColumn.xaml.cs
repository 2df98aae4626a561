/*
 * Builds in code the header and cell templates for a table column showing an action's time, with
 * the time stacked above the date. Cell labels bind the same TimeAction value through two
 * converters, and FindTemplateResource looks up their font size and converters.
 */
using BriviRel.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
	public partial class SendEngineControlPage : ContentPage
	{
		private DataTemplate CreateCurrentTimeHeaderTemplate()
		{
			return new DataTemplate(() =>
			{
				// The header text comes from a translation key, resolved by calling the markup
				// extension directly with no service provider.
				var header = new Label
				{
					FontAttributes = FontAttributes.Bold,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "SendEngineControl_Table_CurrentTime" }).ProvideValue(null),
					TextColor = Color.White,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center
				};
				return header;
			});
		}

		private DataTemplate CreateCurrentTimeCellTemplate()
		{
			return new DataTemplate(() =>
			{
				var cell = new StackLayout
				{
					Spacing = 1d
				};

				var timeLabel = new Label
				{
					FontSize = (double)FindTemplateResource("FontSize10"),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.End
				};
				// The time label aligns to the bottom and the date label to the top, so the two
				// lines meet in the middle of the cell.
				timeLabel.SetBinding(Label.TextProperty, new Binding("TimeAction", converter: (IValueConverter)FindTemplateResource("TimeConverter")));
				cell.Children.Add(timeLabel);

				var dateLabel = new Label
				{
					FontSize = (double)FindTemplateResource("FontSize10"),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Start
				};
				dateLabel.SetBinding(Label.TextProperty, new Binding("TimeAction", converter: (IValueConverter)FindTemplateResource("DateConverter")));
				cell.Children.Add(dateLabel);

				return cell;
			});
		}

		private object FindTemplateResource(string key)
		{
			// Page-level resources win over application resources that share the same key.
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value;
			}
			// If the key is missing from both, the application dictionary's indexer throws rather
			// than returning null.
			return Application.Current?.Resources[key];
		}
	}
}
