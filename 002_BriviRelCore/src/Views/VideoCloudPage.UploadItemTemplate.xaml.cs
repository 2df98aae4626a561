/*
 * Builds, in code, the visual tree for one upload list item: a three-column row with a fixed
 * placeholder icon, a text block bound to the vehicle, time range, channel and status, and a
 * status icon, followed by a 1-unit-high divider. Fonts, colours and converters are looked up by
 * key in the application's resources through FindResource when the tree is built. A missing key
 * yields null, so the binding runs without a converter or the property stays unset instead of
 * throwing. Bindings use relative paths, so the item's BindingContext supplies the data.
 */
using BriviRel.Core.Controls;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
	public partial class VideoCloudPage : ContentPage
	{
		private sealed partial class UploadVideoItemTemplate
		{
			/// <summary>
			/// Creates a fresh set of controls on every call; all bindings resolve against the
			/// BindingContext the root inherits.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var root = new StackLayout();

				var grid = new Grid
				{
					Padding = new Thickness(10.0, 0.0)
				};
				// Auto, Star, Auto: the outer columns size to their icons (30 and 20 wide) and the
				// middle column takes the rest of the width.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

				var placeholderIcon = new IconView
				{
					HeightRequest = 30.0,
					WidthRequest = 30.0,
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn(placeholderIcon, 0);
				// The colour and source are fixed rather than bound, so this icon looks the same
				// for every status.
				placeholderIcon.SetValue(IconView.ForegroundProperty, new Color(0.80784314870834351, 0.83921569585800171, 0.87843137979507446, 1.0));
				placeholderIcon.SetValue(IconView.SourceProperty, "ic_videoplaceholder.png");
				grid.Children.Add(placeholderIcon);

				var infoLayout = new StackLayout
				{
					Padding = new Thickness(10.0, 0.0),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn(infoLayout, 1);

				var vehicleLabel = new Label
				{
					FontAttributes = FontAttributes.Bold,
					HorizontalOptions = LayoutOptions.Start
				};
				SetResource(vehicleLabel, Label.FontFamilyProperty, "myFontLatoBold");
				vehicleLabel.SetBinding(Label.TextProperty, new Binding("VehicleName"));
				infoLayout.Children.Add(vehicleLabel);

				var detailLabel = new Label
				{
					HorizontalOptions = LayoutOptions.Start,
					HorizontalTextAlignment = TextAlignment.Start
				};
				var formattedString = new FormattedString();

				var startSpan = new Span();
				// If the TimeConverter key is absent, Converter returns null and StartTime is
				// bound without conversion.
				startSpan.SetBinding(Span.TextProperty, new Binding("StartTime", converter: Converter("TimeConverter")));
				formattedString.Spans.Add(startSpan);

				formattedString.Spans.Add(new Span { Text = " - " });

				var endSpan = new Span();
				endSpan.SetBinding(Span.TextProperty, new Binding("EndTime", converter: Converter("TimeConverter")));
				formattedString.Spans.Add(endSpan);

				formattedString.Spans.Add(new Span { Text = " · " });

				var channelSpan = new Span();
				channelSpan.SetBinding(Span.TextProperty, new Binding("ChannelName"));
				formattedString.Spans.Add(channelSpan);

				// This separator shares the status colour, so the dot and the status text change
				// colour together, while the other separators keep the label's colour.
				var statusSeparatorSpan = new Span { Text = " · " };
				statusSeparatorSpan.SetBinding(Span.TextColorProperty, new Binding("Status", converter: Converter("UploadStatusColorConverter")));
				formattedString.Spans.Add(statusSeparatorSpan);

				var statusSpan = new Span();
				statusSpan.SetBinding(Span.TextProperty, new Binding("Status", converter: Converter("UploadTextStatusConverter")));
				statusSpan.SetBinding(Span.TextColorProperty, new Binding("Status", converter: Converter("UploadStatusColorConverter")));
				formattedString.Spans.Add(statusSpan);

				detailLabel.FormattedText = formattedString;
				infoLayout.Children.Add(detailLabel);
				grid.Children.Add(infoLayout);

				var statusIcon = new IconView
				{
					HeightRequest = 20.0,
					WidthRequest = 20.0
				};
				Grid.SetColumn(statusIcon, 2);
				// The colour and the icon both come from Status, through two different converters.
				statusIcon.SetBinding(IconView.ForegroundProperty, new Binding("Status", converter: Converter("UploadStatusColorConverter")));
				statusIcon.SetBinding(IconView.SourceProperty, new Binding("Status", converter: Converter("UploadStatusIconConverter")));
				grid.Children.Add(statusIcon);

				root.Children.Add(grid);

				var divider = new BoxView
				{
					HeightRequest = 1.0,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.End
				};
				// If the key is missing, the divider keeps the BoxView's default colour.
				SetResource(divider, VisualElement.BackgroundColorProperty, "TextPlaceHolderColor");
				root.Children.Add(divider);

				return root;
			}

			private static object FindResource(string key)
			{
				// Returns null both when there is no current application and when the key is
				// missing, so callers cannot tell the two cases apart.
				if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object value))
				{
					return value;
				}
				return null;
			}

			private static IValueConverter Converter(string key)
			{
				// The as cast also yields null when the resource exists but is not an
				// IValueConverter.
				return FindResource(key) as IValueConverter;
			}

			private static void SetResource(BindableObject target, BindableProperty property, string key)
			{
				object value = FindResource(key);
				// Skipping null leaves the property's existing or default value in place rather
				// than setting it to null.
				if (value != null)
				{
					target.SetValue(property, value);
				}
			}
		}
	}
}
