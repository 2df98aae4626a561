/*
 * Builds the bold, centered header label for a report table's to-date column, with translated text
 * and a resource-bound color.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BriviRel.Core.Helpers;

namespace BriviRel.Core.Views
{
public partial class ReportTableTemperature : ContentPage
{
	/// <summary>
	/// Creates the header label of the "to date" column.
	/// </summary>
	/// <returns>The header label.</returns>
	private static Label CreateToDateHeaderLabel()
	{
		// The markup extension is called directly with no service provider, so the translated text
		// is read only once, here.
		IMarkupExtension translate = new TranslateResourceExtension { Text = "Common_Label_Grid_ToDate" };
		Label label = new Label
		{
			FontAttributes = FontAttributes.Bold,
			HorizontalOptions = LayoutOptions.FillAndExpand,
			Text = (string)translate.ProvideValue(null)
		};
		// A dynamic binding, so the color follows later changes to the WhiteColor resource.
		label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
		label.VerticalOptions = LayoutOptions.FillAndExpand;
		label.XAlign = TextAlignment.Center;
		label.YAlign = TextAlignment.Center;
		return label;
	}
}
}
