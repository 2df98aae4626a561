/*
 * Builds the header and cell templates for a data grid's history and unhide columns on this page.
 * Each DataTemplate wraps a factory lambda, so a fresh view is created for each header or row.
 * Both headers share one bold label builder, whose font family comes from a resource lookup.
 */
using BriviRel.Core.Resources;
using Xamarin.Forms;
using BriviRel.Core.Controls;
using Xamarin.Forms.PancakeView;
using Syncfusion.SfDataGrid.XForms;

namespace BriviRel.Core.Views
{
	public partial class VehicleHideListPage : ContentPage
	{
		private DataTemplate CreateHistoryHeaderTemplate()
		{
			return new DataTemplate(() => CreateHeaderLabel("Lịch sử"));
		}

		private DataTemplate CreateHistoryCellTemplate()
		{
			return new DataTemplate(() =>
			{
				var layout = new StackLayout
				{
					Margin = new Thickness(0, 12, 0, 0),
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand
				};

				var tapGesture = new TapGestureRecognizer();
				// With source set to the page, the command is read from the page's BindingContext,
				// not from the row item that the cell inherits.
				tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.GotoHideHistoryCommand", source: this));
				// The path "." passes the cell's own binding context, the row item, as the command
				// parameter.
				tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
				layout.GestureRecognizers.Add(tapGesture);

				var icon = new IconView
				{
					HeightRequest = 20,
					WidthRequest = 20,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				icon.SetValue(IconView.ForegroundProperty, Color.FromRgb(0, 155, 34));
				icon.SetValue(IconView.SourceProperty, "ic_history.png");
				layout.Children.Add(icon);

				return layout;
			});
		}

		private DataTemplate CreateUnhideHeaderTemplate()
		{
			return new DataTemplate(() => CreateHeaderLabel("Bỏ ẩn"));
		}

		private Label CreateHeaderLabel(string text)
		{
			return new Label
			{
				FontAttributes = FontAttributes.Bold,
				FontFamily = GetResourceString("myFontLatoBold"),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				Text = text,
				VerticalOptions = LayoutOptions.FillAndExpand,
				VerticalTextAlignment = TextAlignment.Center
			};
		}

		/// <summary>
		/// Checks page resources first, then application resources, and returns null when the key
		/// is missing in both or its value is not a string.
		/// </summary>
		private string GetResourceString(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value as string;
			}
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			{
				return value as string;
			}
			return null;
		}
	}
}
