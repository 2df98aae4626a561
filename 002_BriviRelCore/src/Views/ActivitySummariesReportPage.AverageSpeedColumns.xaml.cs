/*
 * Builds the templates for the table's average speed columns: a bold, translated header and a cell
 * showing the bound Varg value.
 */
using BriviRel.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
	public partial class ActivitySummariesReportPage : ContentPage
	{
		private static DataTemplate CreateVmediumHeaderTemplate()
		{
			return new DataTemplate(() =>
			{
				TranslateResourceExtension translateResourceExtension = new TranslateResourceExtension();
				translateResourceExtension.Text = "ActivitySummariesReport_Table_Vmedium";
				Label label = new Label();
				label.FontAttributes = FontAttributes.Bold;
				label.HorizontalOptions = LayoutOptions.FillAndExpand;
				// The translation key is resolved in code, with no service provider, each time the
				// template creates a label.
				label.Text = (string)((IMarkupExtension)translateResourceExtension).ProvideValue(null);
				// A dynamic resource, so the color follows later changes to WhiteColor.
				label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
				label.VerticalOptions = LayoutOptions.FillAndExpand;
				label.HorizontalTextAlignment = TextAlignment.Center;
				label.VerticalTextAlignment = TextAlignment.Center;
				return label;
			});
		}

		private DataTemplate CreateVargCellTemplate()
		{
			return new DataTemplate(() =>
			{
				Label label = new Label();
				object fontSize;
				// The page's own resources take precedence, with the application dictionary as
				// fallback.
				if (!Resources.TryGetValue("FontSize10", out fontSize))
				{
					fontSize = Application.Current.Resources["FontSize10"];
				}
				// The resource must hold a double or this cast throws.
				label.FontSize = (double)fontSize;
				label.HorizontalOptions = LayoutOptions.FillAndExpand;
				label.HorizontalTextAlignment = TextAlignment.Center;
				// Shows at most two decimals: 12.345 gives "12.35", 12 gives "12".
				label.SetBinding(Label.TextProperty, new Binding("Varg", stringFormat: "{0:0.##}"));
				label.VerticalOptions = LayoutOptions.FillAndExpand;
				label.VerticalTextAlignment = TextAlignment.Center;
				return label;
			});
		}
	}
}
