/*
 * Builds the data templates for a report grid's serial-number column, whose cells show each row's
 * OrderNumber, and for a current-time column header. Both headers share one helper that bolds,
 * centers and translates the title, and cell font size is looked up in the page's resources before
 * the application's.
 */
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Navigation;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfPicker.XForms;
using BriviRel.Core.ViewModels;
using Microsoft.AppCenter.Crashes;
using BriviRel.Core.Helpers;
using Microsoft.AppCenter.Analytics;
using BriviRel.Utilities;
using Syncfusion.XForms.Buttons;
using Syncfusion.Data;
using Sharpnado.MaterialFrame;

namespace BriviRel.Core.Views
{
	public partial class ActivitySummariesReportPage : ContentPage
	{
		private DataTemplate CreateSerialHeaderTemplate()
		{
			// The factory runs on each template use, so every header gets its own label.
			return new DataTemplate(() => CreateHeaderLabel("ActivitySummariesReport_Table_Serial"));
		}

		private DataTemplate CreateSerialCellTemplate()
		{
			return new DataTemplate(() =>
			{
				var layout = new StackLayout();
				var label = new Label
				{
					FontSize = GetResourceDouble("FontSize10"),
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				label.SetBinding(Label.TextProperty, "OrderNumber");
				label.VerticalOptions = LayoutOptions.FillAndExpand;
				label.HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center;
				label.VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center;
				layout.Children.Add(label);
				return layout;
			});
		}

		private DataTemplate CreateCurrentTimeHeaderTemplate()
		{
			return new DataTemplate(() => CreateHeaderLabel("ActivitySummariesReport_Table_CurrentTime"));
		}

		private Label CreateHeaderLabel(string textKey)
		{
			var label = new Label
			{
				FontAttributes = FontAttributes.Bold,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = textKey }).ProvideValue(null)
			};
			// A dynamic resource lets the color follow later changes to WhiteColor.
			label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
			label.VerticalOptions = LayoutOptions.FillAndExpand;
			label.HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center;
			label.VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center;
			return label;
		}

		private double GetResourceDouble(string key)
		{
			object value;
			// Page resources win, and the application dictionary is only a fallback.
			if (!Resources.TryGetValue(key, out value))
			{
				value = Application.Current.Resources[key];
			}
			// The stored value must be a boxed double, or the cast throws.
			return (double)value;
		}
	}
}
