/*
 * Builds, in code, the templates for two data cells and one header of the report table: GPS
 * kilometres, and minutes with the machine on. Each template makes a new centred Label every time
 * it is used. Cells bind to the row's properties, while the header gets translated text. Font
 * sizes come from GetStaticResource.
 */
using BriviRel.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
	public partial class FuelsSummariesTotalReportPage : ContentPage
	{
		private DataTemplate CreateSumTotalKmGpsCellTemplate()
		{
			return new DataTemplate(() =>
			{
				var label = new Label
				{
					FontSize = (double)GetStaticResource("FontSize10"),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalOptions = LayoutOptions.FillAndExpand,
					VerticalTextAlignment = TextAlignment.Center
				};
				// The "0.##" format keeps at most two decimals and drops trailing zeros, so 12.345
				// shows as "12.35" and 12 as "12".
				label.SetBinding(Label.TextProperty, new Binding("SumTotalKmGps", stringFormat: "{0:0.##}"));
				return label;
			});
		}

		private DataTemplate CreateMinutesOfMachineOnHeaderTemplate()
		{
			return new DataTemplate(() =>
			{
				// The header text is resolved each time the template runs, by calling ProvideValue
				// with no service provider.
				var label = new Label
				{
					FontAttributes = FontAttributes.Bold,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "FuelsSummariesReport_Table_MinutesOfManchineOn" }).ProvideValue(null),
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center
				};
				// A dynamic resource lets the colour follow later changes to "WhiteColor".
				label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
				return label;
			});
		}

		private DataTemplate CreateSumMinuteOfMachineOnCellTemplate()
		{
			return new DataTemplate(() =>
			{
				var label = new Label
				{
					FontSize = (double)GetStaticResource("FontSize10"),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalOptions = LayoutOptions.FillAndExpand,
					VerticalTextAlignment = TextAlignment.Center
				};
				// With no string format, the value shows as its default text.
				label.SetBinding(Label.TextProperty, new Binding("SumMinuteOfMachineOn"));
				return label;
			});
		}

		private object GetStaticResource(string key)
		{
			// Page resources come first. Otherwise the application dictionary is indexed directly,
			// so a key missing from both fails there.
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value;
			}
			return Application.Current.Resources[key];
		}
	}
}
