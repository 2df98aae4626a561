/*
 * Builds in code a list-item template for the video tab: each item shows a fixed placeholder icon,
 * the vehicle name, a line with start and end time, channel and upload status, and a status icon,
 * followed by a one-pixel divider. Fonts, colours and value converters are looked up by key, first
 * in the page's resources and then in the application's. The lookups run each time the template
 * creates an item. The bindings read VehicleName, StartTime, EndTime, Channel and Status from each
 * item's binding context.
 */
using BriviRel.Core.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyVideoTab : ContentPage
    {
        public MyVideoTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Page-level resources win over application-level ones with the same key. A key found in
        /// neither returns null, so callers' casts decide what happens next: a string or converter
        /// cast simply yields null.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// The factory lambda runs once per created item, so every item gets its own view tree and
        /// its own resource lookups.
        /// </summary>
        private DataTemplate CreateVideoItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var root = new StackLayout();

                var grid = new Grid
                {
                    Padding = new Thickness(10, 0)
                };
                // Three columns: the placeholder icon and status icon take their natural width at
                // the ends, and the text block in the middle takes the rest.
                grid.SetValue(Grid.ColumnDefinitionsProperty,
                    new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,*,Auto"));

                var placeholderIcon = new IconView
                {
                    HeightRequest = 30,
                    WidthRequest = 30,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(placeholderIcon, 0);
                // The placeholder icon's colour and image are fixed and not bound, so it looks the
                // same for every item.
                placeholderIcon.SetValue(IconView.ForegroundProperty, Color.FromHex("#CED6E0"));
                placeholderIcon.SetValue(IconView.SourceProperty, "ic_videoplaceholder.png");
                grid.Children.Add(placeholderIcon);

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
                    FontFamily = (string)FindResource("myFontLatoBold"),
                    HorizontalOptions = LayoutOptions.Start
                };
                vehicleLabel.SetBinding(Label.TextProperty, new Binding("VehicleName"));
                infoLayout.Children.Add(vehicleLabel);

                var detailLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start
                };

                // The spans render as, for example, "start - end · channel · status", with each
                // time passed through TimeConverter.
                var formatted = new FormattedString();

                var startSpan = new Span();
                startSpan.SetBinding(Span.TextProperty,
                    new Binding("StartTime", converter: (IValueConverter)FindResource("TimeConverter")));
                formatted.Spans.Add(startSpan);

                formatted.Spans.Add(new Span { Text = " - " });

                var endSpan = new Span();
                endSpan.SetBinding(Span.TextProperty,
                    new Binding("EndTime", converter: (IValueConverter)FindResource("TimeConverter")));
                formatted.Spans.Add(endSpan);

                formatted.Spans.Add(new Span { Text = " · " });

                var channelSpan = new Span();
                channelSpan.SetBinding(Span.TextProperty,
                    new Binding("Channel", converter: (IValueConverter)FindResource("CameraChanelNameConverter")));
                formatted.Spans.Add(channelSpan);

                // This separator's text stays fixed while its colour follows Status, so it matches
                // the status text after it.
                var separatorSpan = new Span { Text = " · " };
                separatorSpan.SetBinding(Span.TextColorProperty,
                    new Binding("Status", converter: (IValueConverter)FindResource("UploadStatusColorConverter")));
                formatted.Spans.Add(separatorSpan);

                var statusSpan = new Span();
                statusSpan.SetBinding(Span.TextProperty,
                    new Binding("Status", converter: (IValueConverter)FindResource("UploadTextStatusConverter")));
                // Text and colour of the status span both come from Status, through two different
                // converters.
                statusSpan.SetBinding(Span.TextColorProperty,
                    new Binding("Status", converter: (IValueConverter)FindResource("UploadStatusColorConverter")));
                formatted.Spans.Add(statusSpan);

                detailLabel.FormattedText = formatted;
                infoLayout.Children.Add(detailLabel);
                grid.Children.Add(infoLayout);

                var statusIcon = new IconView
                {
                    HeightRequest = 20,
                    WidthRequest = 20
                };
                Grid.SetColumn(statusIcon, 2);
                // The status icon uses the same colour converter as the status text, so icon and
                // text share one colour per status.
                statusIcon.SetBinding(IconView.ForegroundProperty,
                    new Binding("Status", converter: (IValueConverter)FindResource("UploadStatusColorConverter")));
                statusIcon.SetBinding(IconView.SourceProperty,
                    new Binding("Status", converter: (IValueConverter)FindResource("UploadStatusIconConverter")));
                grid.Children.Add(statusIcon);

                root.Children.Add(grid);

                // Unlike the string and converter lookups, this cast to Color needs
                // TextPlaceHolderColor to resolve to a Color value in one of the two resource
                // dictionaries.
                var divider = new BoxView
                {
                    BackgroundColor = (Color)FindResource("TextPlaceHolderColor"),
                    HeightRequest = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.End
                };
                root.Children.Add(divider);

                return root;
            });
        }
    }
}
