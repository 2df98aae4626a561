/*
 * Builds the speed-over detail page's visual tree in code rather than XAML. InitializeComponent
 * stacks a gray title bar above a white frame holding seven rows, then wraps both in a ScrollView.
 * CreateDetailRow builds each row, pairing an icon and a translated caption with a value label
 * bound to a path under SelectedSpeedOvers on the page's binding context. Translate resolves each
 * caption once, while the tree is built, so the assigned texts are fixed strings from then on.
 */
using BriviRel.Core.Controls;
using BriviRel.Core.Helpers;
using Sharpnado.MaterialFrame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BriviRel.Core.Views {
	public partial class SpeedOversDetailReportPage : global::Xamarin.Forms.ContentPage {
		private void InitializeComponent ()
		{
			// The page title follows the binding context's Title, while the in-page heading below
			// uses a fixed translated text.
			SetBinding (Page.TitleProperty, new Binding ("Title"));

			var titleLabel = new Label {
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Text = Translate ("SpeedOversReport_Label_TitlePageDetail"),
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center
			};

			var titleFrame = new MaterialFrame {
				Padding = new Thickness (10),
				CornerRadius = 0,
				HasShadow = false,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Content = titleLabel
			};
			// A dynamic resource, so the title bar's background updates if "GrayColor" is replaced
			// later.
			titleFrame.SetDynamicResource (MaterialFrame.LightThemeBackgroundColorProperty, "GrayColor");
			Grid.SetRow (titleFrame, 0);

			var detailGrid = new Grid ();
			Grid.SetRow (detailGrid, 0);
			// One auto-height row per detail row added below at indexes 0 to 6; keep this count in
			// step with those calls.
			for (int i = 0; i < 7; i++)
				detailGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });

			// Looked up once at build time; the cast assumes the "DateTimeConverter" resource is
			// an IValueConverter.
			var dateConverter = (IValueConverter)Application.Current.Resources["DateTimeConverter"];

			detailGrid.Children.Add (CreateDetailRow ("ic_vehicleplate.png", "SpeedOversReport_Label_DetailVehiclePlate",
				new Binding ("SelectedSpeedOvers.VehiclePlate")), 0, 0);
			detailGrid.Children.Add (CreateDetailRow ("ic_time_black.png", "SpeedOversReport_Label_Date",
				new Binding ("SelectedSpeedOvers.StartTime", converter: dateConverter)), 0, 1);
			detailGrid.Children.Add (CreateDetailRow ("ic_time_black.png", "SpeedOversReport_Label_Time",
				new Binding ("SelectedSpeedOvers.SpeedOverTotalTime")), 0, 2);
			detailGrid.Children.Add (CreateDetailRow ("ic_distance.png", "SpeedOversReport_Label_Distance",
				new Binding ("SelectedSpeedOvers.SpeedOverDistance")), 0, 3);
			detailGrid.Children.Add (CreateDetailRow ("ic_velocity.png", "SpeedOversReport_Label_Vmax",
				new Binding ("SelectedSpeedOvers.Vmax"), new Thickness (30, 0, 0, 0)), 0, 4);
			detailGrid.Children.Add (CreateDetailRow ("ic_location_black.png", "SpeedOversReport_Label_StartAddress",
				new Binding ("SelectedSpeedOvers.StartAddress"), new Thickness (30, 0, 0, 0), TextAlignment.Start), 0, 5);
			detailGrid.Children.Add (CreateDetailRow ("ic_location_black.png", "SpeedOversReport_Label_EndAddress",
				new Binding ("SelectedSpeedOvers.EndAddress"), new Thickness (30, 0, 0, 0), TextAlignment.Start), 0, 6);

			var detailFrame = new MaterialFrame {
				Padding = new Thickness (10, 0, 10, 0),
				CornerRadius = 0,
				HasShadow = false,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Content = detailGrid
			};
			detailFrame.SetDynamicResource (VisualElement.BackgroundColorProperty, "WhiteColor");
			Grid.SetRow (detailFrame, 1);

			// Zero spacing keeps the title bar and the detail frame flush against each other.
			var rootGrid = new Grid { RowSpacing = 0 };
			Grid.SetRow (rootGrid, 1);
			rootGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			rootGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			rootGrid.Children.Add (titleFrame);
			rootGrid.Children.Add (detailFrame);

			Content = new ScrollView { Content = rootGrid };
		}

		/// <summary>
		/// Returns a grid whose auto-height top row holds the caption stack (auto width) and the
		/// value label (remaining width), and whose 1-unit second row holds a separator spanning
		/// both columns. With the defaults, the value has zero margin and keeps the label's own
		/// alignment.
		/// </summary>
		private static Grid CreateDetailRow (string iconSource, string captionKey, Binding valueBinding,
			Thickness valueMargin = default (Thickness), TextAlignment? valueTextAlignment = null)
		{
			var grid = new Grid { RowSpacing = 0 };
			grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1) });
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });

			var icon = new IconView {
				HeightRequest = 20,
				WidthRequest = 20,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			icon.SetDynamicResource (IconView.ForegroundProperty, "PrimaryColor");
			icon.SetValue (IconView.SourceProperty, iconSource);

			var caption = new Label {
				Text = Translate (captionKey),
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center
			};

			var captionStack = new StackLayout {
				Padding = new Thickness (0, 10, 0, 10),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Horizontal
			};
			captionStack.Children.Add (icon);
			captionStack.Children.Add (caption);
			grid.Children.Add (captionStack, 0, 0);

			var valueLabel = new Label {
				Margin = valueMargin,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			// Alignment is set only when given, so rows that pass null keep the Label default.
			if (valueTextAlignment.HasValue)
				valueLabel.HorizontalTextAlignment = valueTextAlignment.Value;
			// The relative path resolves against the binding context the row inherits from the
			// page.
			valueLabel.SetBinding (Label.TextProperty, valueBinding);
			grid.Children.Add (valueLabel, 1, 0);

			var separator = new BoxView {
				HeightRequest = 0.5,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start
			};
			separator.SetDynamicResource (VisualElement.BackgroundColorProperty, "GrayColor");
			// Placed in the 1-unit row; its 0.5 height request at Start leaves the rest of that
			// row empty.
			Grid.SetRow (separator, 1);
			Grid.SetColumnSpan (separator, 2);
			grid.Children.Add (separator);

			return grid;
		}

		private static string Translate (string key)
		{
			// ProvideValue is called with a null service provider, and the cast assumes it returns
			// a string for the key.
			return (string)((IMarkupExtension)new TranslateResourceExtension { Text = key }).ProvideValue (null);
		}
	}
}
