/*
 * Builds the views for two columns of the temperature report grid: data cells for a row's sensor
 * count and start address, and a start-address header. Each data cell is a small centered label
 * wrapped in a StackLayout, whose text comes from a binding on the row object. The header's text
 * is a translated resource string, and its color is white.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using BriviRel.Utilities;
using Prism.Navigation;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
	public partial class ReportTableTemperature : ContentPage
	{
		private View CreateNumberOfSensorsCell()
		{
			var label = new Label
			{
				FontSize = (double)FindStaticResource("FontSize10"),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.FillAndExpand,
				VerticalTextAlignment = TextAlignment.Center
			};
			// The path is only a property name, so the value comes from whatever row object the
			// grid sets as the cell's binding context.
			label.SetBinding(Label.TextProperty, "NumberOfSensorsSTR");

			var stackLayout = new StackLayout();
			stackLayout.Children.Add(label);
			return stackLayout;
		}

		private View CreateStartAddressHeader()
		{
			var label = new Label
			{
				FontAttributes = FontAttributes.Bold,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "ReportTemperature_Label_Grid_StartAddress" }).ProvideValue(null),
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			// A dynamic resource keeps the color linked to the WhiteColor key, so a later change
			// to that resource updates the header.
			label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
			return label;
		}

		private View CreateStartAddressCell()
		{
			var label = new Label
			{
				FontSize = (double)FindStaticResource("FontSize10"),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.FillAndExpand,
				VerticalTextAlignment = TextAlignment.Center
			};
			// Same layout as the sensor-count cell, with the label bound to the row's StartAddress
			// property.
			label.SetBinding(Label.TextProperty, "StartAddress");

			var stackLayout = new StackLayout();
			stackLayout.Children.Add(label);
			return stackLayout;
		}
	}
}
