/*
 * Builds, in code, the view for one row of the video list on VideoCloudPage: a three-column grid
 * holding a placeholder icon, a stack with the vehicle name and a time-and-channel line, and a
 * download icon, with a thin separator below it. Each row's binding context is its item, while
 * both tap commands are read from the enclosing page's binding context through an ancestor lookup.
 * Colours, the bold font and the time converter come from application-wide resources, so those
 * keys must exist before the template is loaded.
 */
using BriviRel.Core.Controls;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class VideoCloudPage : ContentPage
    {
        private sealed partial class VideoItemTemplate
        {
            /// <summary>
            /// Creates a fresh view tree on every call, so rows never share controls.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var itemTapGesture = new TapGestureRecognizer();
                // The row's context is the item rather than the page view model, so the path
                // climbs to the VideoCloudPage ancestor and reads VideoItemTapCommand from that
                // page's BindingContext.
                itemTapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.VideoItemTapCommand", source: PageSource()));
                // Binding "." passes the whole item as the parameter, which tells the command
                // which row was tapped.
                itemTapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                var videoIcon = new IconView
                {
                    WidthRequest = 30d,
                    HeightRequest = 30d,
                    Foreground = new Color(0d, 0.6784313917160034, 0.8980392217636108, 1d),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                videoIcon.SetValue(IconView.SourceProperty, "ic_videoplaceholder.png");
                Grid.SetColumn(videoIcon, 0);

                var vehicleNameLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontFamily = (string)FindResource("myFontLatoBold"),
                    HorizontalOptions = LayoutOptions.Start
                };
                vehicleNameLabel.SetBinding(Label.TextProperty, new Binding("VehicleName"));

                // One converter instance formats both the start and end times; a missing key or a
                // resource of another type fails here.
                var timeConverter = (IValueConverter)FindResource("TimeConverter");

                var startTimeSpan = new Span();
                startTimeSpan.SetBinding(Span.TextProperty, new Binding("StartTime", converter: timeConverter));

                var endTimeSpan = new Span();
                endTimeSpan.SetBinding(Span.TextProperty, new Binding("EndTime", converter: timeConverter));

                var channelSpan = new Span();
                channelSpan.SetBinding(Span.TextProperty, new Binding("ChannelName"));

                // The spans join into one line shaped like "<start> - <end> · <channel>", with the
                // separators fixed and only the three bound parts changing per item.
                var formattedText = new FormattedString();
                formattedText.Spans.Add(startTimeSpan);
                formattedText.Spans.Add(new Span { Text = " - " });
                formattedText.Spans.Add(endTimeSpan);
                formattedText.Spans.Add(new Span { Text = " · " });
                formattedText.Spans.Add(channelSpan);

                var timeLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    FormattedText = formattedText
                };

                var infoStack = new StackLayout
                {
                    Padding = new Thickness(10d, 0d),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                infoStack.Children.Add(vehicleNameLabel);
                infoStack.Children.Add(timeLabel);
                // Column 1 is the star column, so the text stack gets whatever width the two icons
                // leave.
                Grid.SetColumn(infoStack, 1);

                var downloadTapGesture = new TapGestureRecognizer();
                downloadTapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.DowloadVideoInListTappedCommand", source: PageSource()));
                downloadTapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                var downloadIcon = new IconView
                {
                    Foreground = (Color)FindResource("PrimaryColor"),
                    WidthRequest = 20d,
                    HeightRequest = 20d
                };
                downloadIcon.SetValue(IconView.SourceProperty, "ic_dowload.png");
                // The icon carries its own recognizer for the download command, also with the item
                // as parameter, separate from the row-wide tap on the grid.
                downloadIcon.GestureRecognizers.Add(downloadTapGesture);
                Grid.SetColumn(downloadIcon, 2);

                // The columns are Auto, star, Auto: the icons keep their requested sizes and the
                // middle column absorbs the rest.
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };
                grid.GestureRecognizers.Add(itemTapGesture);
                grid.Children.Add(videoIcon);
                grid.Children.Add(infoStack);
                grid.Children.Add(downloadIcon);

                var separator = new BoxView
                {
                    BackgroundColor = (Color)FindResource("TextPlaceHolderColor"),
                    HeightRequest = 1d,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.End
                };

                // The grid and separator are stacked so the separator sits under every row.
                var container = new StackLayout();
                container.Children.Add(grid);
                container.Children.Add(separator);
                return container;
            }

            /// <summary>
            /// FindAncestor searches up the visual tree, so the command bindings resolve only once
            /// the row sits inside a VideoCloudPage.
            /// </summary>
            private static RelativeBindingSource PageSource() =>
                new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(VideoCloudPage));

            /// <summary>
            /// Looks up Application.Current at call time, so an application must already be running
            /// when the template loads.
            /// </summary>
            private static object FindResource(string key) => Application.Current.Resources[key];
        }
    }
}
