/*
 * Builds a grid summary cell: a centered, non-wrapping label in a horizontal stack, its text
 * produced by a converter bound to the page's grid.
 */
using BriviRel.Entities;
using BriviRel.Utilities;
using Syncfusion.SfDataGrid.XForms;
using System;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
	public partial class FuelsSummariesReportPage : ContentPage
	{
		private sealed class DrainTotalSummaryTemplate
		{
			internal object[] parentValues;

			internal object LoadDataTemplate()
			{
				// A null parentValues is treated as empty, so page may be null here and later
				// lookups fall back to application resources.
				var page = Array.Find(parentValues ?? new object[0], value => value is FuelsSummariesReportPage) as FuelsSummariesReportPage;
				var label = new Label
				{
					FontSize = (double)FindResource(page, "FontSize10"),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Center,
					LineBreakMode = LineBreakMode.NoWrap,
					VerticalOptions = LayoutOptions.FillAndExpand,
					VerticalTextAlignment = TextAlignment.Center
				};
				// The binding path "." uses the grid itself as the source, so the converter
				// receives the whole grid; with no page, the source is null.
				label.SetBinding(Label.TextProperty, new Binding(".", BindingMode.Default, (IValueConverter)FindResource(page, "SummarySuckTotalConverter"), page?.FindByName("dataGrid")));
				var layout = new StackLayout { Orientation = StackOrientation.Horizontal };
				layout.Children.Add(label);
				return layout;
			}

			private static object FindResource(FuelsSummariesReportPage page, string key)
			{
				// Page-level resources take precedence over application-wide ones with the same
				// key.
				if (page != null && page.Resources != null && page.Resources.TryGetValue(key, out var value))
				{
					return value;
				}
				return Application.Current.Resources[key];
			}
		}

		private sealed class rg
		{
			internal object[] parentValues;

			internal FuelsSummariesReportPage root;
		}
	}
}
