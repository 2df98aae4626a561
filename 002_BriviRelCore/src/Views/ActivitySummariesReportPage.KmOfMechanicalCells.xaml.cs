/*
 * Builds the cell templates for a grid column of mechanical kilometres on the activity summaries
 * report page. Two templates produce bold header labels whose text comes from translated keys, and
 * one produces a data label bound to each row's KmOfMechanical value. Each template's factory
 * builds a fresh Label every time the grid instantiates a cell.
 */
using Xamarin.Forms;

using BriviRel.Core.Helpers;

namespace BriviRel.Core.Views
{
	public partial class ActivitySummariesReportPage : ContentPage
	{
		/// <summary>
		/// The header text colour is set by dynamic resource, so it follows later changes to the
		/// "WhiteColor" entry.
		/// </summary>
		private DataTemplate CreateDataTemplateCell()
		{
			// Creates Header Cell
			return new DataTemplate(() =>
			{
				var label = new Label
				{
					FontAttributes = FontAttributes.Bold,
					Text = "ActivitySummariesReport_Table_KmCO".Translate(),
					VerticalOptions = LayoutOptions.FillAndExpand,
					XAlign = TextAlignment.Center,
					YAlign = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
				return label;
			});
		}

		private DataTemplate CreateDataTemplateCellDataSfGrid()
		{
			// Creates Data Cell
			return new DataTemplate(() =>
			{
				var label = new Label
				{
					FontSize = (double)Application.Current.Resources["FontSize10"],
					HorizontalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					VerticalTextAlignment = TextAlignment.Center,
					XAlign = TextAlignment.Center,
					YAlign = TextAlignment.Center
				};
				// The path resolves against the row's binding context, and "0.##" keeps at most
				// two decimals, so 12.345 shows "12.35", 12.5 shows "12.5" and 12.0 shows "12".
				label.SetBinding(Label.TextProperty, new Binding("KmOfMechanical", stringFormat: "{0:0.##}"));
				return label;
			});
		}

		/// <summary>
		/// Despite the name, this builds a header cell labelled with the vehicle type.
		/// </summary>
		private DataTemplate CreateDataTemplateCellDataSfGridDetail()
		{
			// Creates Header Cell
			return new DataTemplate(() =>
			{
				var label = new Label
				{
					FontAttributes = FontAttributes.Bold,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Text = "ActivitySummariesReport_Table_VehicleType".Translate(),
					VerticalOptions = LayoutOptions.FillAndExpand,
					XAlign = TextAlignment.Center,
					YAlign = TextAlignment.Center
				};
				label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");

				return label;
			});
		}
	}
}
