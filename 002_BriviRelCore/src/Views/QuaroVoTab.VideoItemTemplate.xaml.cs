/*
 * Builds a page that, on Android, pans the window when the soft keyboard opens and hides the
 * navigation bar. It also builds, in code, a list-row data template: a video icon, a bold vehicle
 * name, a line with the start time, end time and channel, a download icon, and a separator below.
 * Taps on a row or on its download icon call commands found on root's BindingContext and pass the
 * row's item as the parameter. Every resource the template needs is looked up through
 * FindStaticResource.
 */
using System;
using BriviRel.Core.Controls;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Views\\Camera\\Restream\\QuaroVoTab.xaml")]
    public partial class QuaroVoTab : ContentPage
	{
		public QuaroVoTab()
		{
			InitializeComponent();
			// Pan shifts the content up to keep the focused field visible, instead of resizing the
			// page.
			On<Android>().SetWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Pan);
			NavigationPage.SetHasNavigationBar(this, false);
		}

		private DataTemplate CreateVideoItemTemplate()
		{
			// The factory runs once per row the list creates, so each row gets its own views and
			// gesture recognizers.
			return new DataTemplate(() =>
			{
				// The two outer columns size to their icons, and the star column gives the text
				// everything left over.
				var itemGrid = new Grid
				{
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = GridLength.Auto },
						new ColumnDefinition { Width = GridLength.Star },
						new ColumnDefinition { Width = GridLength.Auto }
					}
				};

				var itemTap = new TapGestureRecognizer();
				// The path is resolved against root, not the row, so the command comes from root's
				// BindingContext; the "." parameter still hands over the row item itself.
				itemTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.VideoItemTapCommand", source: root));
				itemTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
				itemGrid.GestureRecognizers.Add(itemTap);

				var videoIcon = new IconView
				{
					Foreground = new Color(0d, 0.6784313917160034, 0.8980392217636108, 1d),
					HeightRequest = 30,
					HorizontalOptions = LayoutOptions.Start,
					Source = "ic_videoplaceholder.png",
					VerticalOptions = LayoutOptions.Center,
					WidthRequest = 30
				};
				Grid.SetColumn(videoIcon, 0);
				itemGrid.Children.Add(videoIcon);

				var infoLayout = new StackLayout
				{
					Padding = new Thickness(10, 0),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn(infoLayout, 1);

				var vehicleLabel = new Label
				{
					FontAttributes = FontAttributes.Bold,
					FontFamily = FindStaticResource<string>("myFontLatoBold"),
					HorizontalOptions = LayoutOptions.Start
				};
				vehicleLabel.SetBinding(Label.TextProperty, new Binding("VehicleName"));
				infoLayout.Children.Add(vehicleLabel);

				var startSpan = new Span();
				// If the converter key is not found, FindStaticResource returns null and the value
				// binds without conversion.
				startSpan.SetBinding(Span.TextProperty, new Binding("StartTime", converter: FindStaticResource<IValueConverter>("TimeConverter")));
				var endSpan = new Span();
				endSpan.SetBinding(Span.TextProperty, new Binding("EndTime", converter: FindStaticResource<IValueConverter>("TimeConverter")));
				var channelSpan = new Span();
				channelSpan.SetBinding(Span.TextProperty, new Binding("Channel", converter: FindStaticResource<IValueConverter>("CameraChanelNameConverter")));

				var timeText = new FormattedString();
				timeText.Spans.Add(startSpan);
				// The literal spans make a line shaped like "start - end · channel".
				timeText.Spans.Add(new Span { Text = " - " });
				timeText.Spans.Add(endSpan);
				timeText.Spans.Add(new Span { Text = " · " });
				timeText.Spans.Add(channelSpan);

				var timeLabel = new Label
				{
					HorizontalOptions = LayoutOptions.Start,
					HorizontalTextAlignment = TextAlignment.Start,
					FormattedText = timeText
				};
				infoLayout.Children.Add(timeLabel);
				itemGrid.Children.Add(infoLayout);

				var downloadIcon = new IconView
				{
					Margin = new Thickness(10, 0),
					Foreground = FindStaticResource<Color>("PrimaryColor"),
					HeightRequest = 20,
					Source = "ic_dowload.png",
					WidthRequest = 20
				};
				Grid.SetColumn(downloadIcon, 2);

				var downloadTap = new TapGestureRecognizer();
				// Works like the row tap, so a tap on the icon sends the same item to the download
				// command.
				downloadTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DowloadVideoInListTappedCommand", source: root));
				downloadTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
				downloadIcon.GestureRecognizers.Add(downloadTap);
				itemGrid.Children.Add(downloadIcon);

				var separator = new BoxView
				{
					BackgroundColor = FindStaticResource<Color>("TextPlaceHolderColor"),
					HeightRequest = 1,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.End
				};

				// The separator sits under the grid, and the spacing leaves a 15-unit gap above
				// it.
				var itemLayout = new StackLayout { Spacing = 15 };
				itemLayout.Children.Add(itemGrid);
				itemLayout.Children.Add(separator);
				return itemLayout;
			});
		}

		/// <summary>
		/// Page resources take precedence over application resources. A missing key returns
		/// default(T), which is null for references and an all-zero Color for Color. A value of the
		/// wrong type makes the cast throw.
		/// </summary>
		private T FindStaticResource<T>(string key)
		{
			object value;
			if (Resources != null && Resources.TryGetValue(key, out value))
			{
				return (T)value;
			}
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			{
				return (T)value;
			}
			return default(T);
		}
	}
}
