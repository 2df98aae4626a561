/*
 * Builds the temperature report detail page in code: a gray header frame with a translated title
 * sits above a white frame listing fields of the selected temperature item, all inside a scroll
 * view. Each field row comes from CreateDetailRow, which pairs an icon and a translated caption
 * with a bound value and a thin separator. Values bind to Title and SelectTemperatureItem paths on
 * the page's BindingContext, so that must be set for anything to show. Converters are fetched by
 * key from application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BriviRel.Core.Controls;
using BriviRel.Core.Helpers;
using Sharpnado.MaterialFrame;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportDetailTemperaturePage : ContentPage
    {
        public ReportDetailTemperaturePage()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SetBinding(TitleProperty, new Binding("Title"));

            var headerLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = Translate("ReportTemperature_Label_TitlePageDetail"),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            var headerFrame = new MaterialFrame
            {
                Padding = new Thickness(10),
                CornerRadius = 0,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = headerLabel
            };
            headerFrame.SetDynamicResource(MaterialFrame.LightThemeBackgroundColorProperty, "GrayColor");
            Grid.SetRow(headerFrame, 0);

            var detailGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetRow(detailGrid, 0);

            detailGrid.Children.Add(CreateDetailRow(0, "ic_vehicleplate.png", "DetailVehicle_Label_VehiclePlate",
                new Binding("SelectTemperatureItem.VehiclePlate")));
            detailGrid.Children.Add(CreateDetailRow(1, "ic_time_black.png", "ReportTemperature_Label_DetailFromDate",
                new Binding("SelectTemperatureItem.ShowDateDetailSTR")));
            detailGrid.Children.Add(CreateDetailRow(2, "ic_distance.png", "ReportTemperature_Label_DetailKM",
                new Binding("SelectTemperatureItem.Kilometer", converter: GetConverter("KmConverter"))));
            detailGrid.Children.Add(CreateDetailRow(3, "ic_temperature.png", "ReportTemperature_Label_DetailTemperature",
                new Binding("SelectTemperatureItem.Temperature", converter: GetConverter("TemperatureConverter"))));
            detailGrid.Children.Add(CreateDetailRow(4, "ic_temperature.png", "ReportTemperature_Label_Grid_NumberOfSensors",
                new Binding("SelectTemperatureItem.NumberOfSensors")));
            detailGrid.Children.Add(CreateDetailRow(5, "ic_location_black.png", "ReportTemperature_Label_DetailStartAddress",
                new Binding("SelectTemperatureItem.StartAddress"), true));
            detailGrid.Children.Add(CreateDetailRow(6, "ic_location_black.png", "ReportTemperature_Label_DetailEndAddress",
                new Binding("SelectTemperatureItem.EndAddress"), true));

            var detailFrame = new MaterialFrame
            {
                Padding = new Thickness(10, 0, 10, 0),
                CornerRadius = 0,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = detailGrid
            };
            detailFrame.SetDynamicResource(BackgroundColorProperty, "WhiteColor");
            Grid.SetRow(detailFrame, 1);

            var mainGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetRow(mainGrid, 1);
            mainGrid.Children.Add(headerFrame);
            mainGrid.Children.Add(detailFrame);

            var scrollView = new ScrollView
            {
                Content = mainGrid
            };

            Content = scrollView;
        }

        /// <summary>
        /// Row places the returned grid in the parent; isAddress left-aligns the value behind a
        /// 30-unit left margin instead of pushing it to the end.
        /// </summary>
        private static Grid CreateDetailRow(int row, string iconSource, string labelKey, Binding valueBinding, bool isAddress = false)
        {
            // The first row holds the content at its natural height and the second, fixed at 1
            // unit, holds only the separator. The caption column sizes to its content and the
            // value column takes the remaining width.
            var rowGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(1) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(rowGrid, row);

            var icon = new IconView
            {
                HeightRequest = 20,
                WidthRequest = 20,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // A dynamic resource lets the icon tint follow a later change to PrimaryColor.
            icon.SetDynamicResource(IconView.ForegroundProperty, "PrimaryColor");
            icon.SetValue(IconView.SourceProperty, iconSource);

            var titleLabel = new Label
            {
                Text = Translate(labelKey),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            var titleLayout = new StackLayout
            {
                Padding = new Thickness(0, 10, 0, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            titleLayout.Children.Add(icon);
            titleLayout.Children.Add(titleLabel);
            Grid.SetRow(titleLayout, 0);
            Grid.SetColumn(titleLayout, 0);
            rowGrid.Children.Add(titleLayout);

            var valueLabel = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            if (isAddress)
            {
                valueLabel.Margin = new Thickness(30, 0, 0, 0);
                valueLabel.HorizontalTextAlignment = TextAlignment.Start;
            }
            // The binding resolves once the page's BindingContext is inherited by this label.
            valueLabel.SetBinding(Label.TextProperty, valueBinding);
            Grid.SetRow(valueLabel, 0);
            Grid.SetColumn(valueLabel, 1);
            rowGrid.Children.Add(valueLabel);

            var separator = new BoxView
            {
                HeightRequest = 0.5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            separator.SetDynamicResource(BackgroundColorProperty, "GrayColor");
            Grid.SetRow(separator, 1);
            // Spanning both columns makes the line run the full row width.
            Grid.SetColumnSpan(separator, 2);
            rowGrid.Children.Add(separator);

            return rowGrid;
        }

        private static string Translate(string key)
        {
            var extension = new TranslateResourceExtension { Text = key };
            // Uses the same markup extension XAML would, but called from code, so no service
            // provider is passed.
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        private static IValueConverter GetConverter(string key)
        {
            // The resource under this key must be an IValueConverter, or the cast throws while the
            // page is being built.
            return (IValueConverter)Application.Current.Resources[key];
        }
    }
}
