/*
 * Builds, in code, the row template for the `ranks` bindable layout of a monthly driver ranking
 * tab. Each row is a five-column grid. Its labels bind to the row item, while column span, detail
 * visibility and the detail command bind to the view model on the named `root` element. Resources
 * are looked up locally first, then app-wide.
 */
using BriviRel.Core.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KpiDriverMonthRankTab : ContentView
    {
        public KpiDriverMonthRankTab()
        {
            InitializeComponent();
            // This must run after InitializeComponent, because that call is what assigns the
            // `ranks` field from the XAML.
            BindableLayout.SetItemTemplate(ranks, CreateRankItemTemplate());
        }

        private DataTemplate CreateRankItemTemplate()
        {
            // The factory runs once per displayed item, so every row gets its own controls and its
            // own bindings.
            return new DataTemplate(() =>
            {
                // Bindings that use this element as their source read the page-level binding
                // context instead of the row item.
                var root = this.FindByName<Element>("root");

                // The star weights add up to 1.0, so the columns take 10%, 30%, 20%, 20% and 20%
                // of the row width, and the name column gets the widest share.
                var grid = new Grid
                {
                    ColumnSpacing = 0d,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(.1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(.3, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(.2, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(.2, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(.2, GridUnitType.Star) }
                    }
                };

                var orderLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = (Color)FindResource("PrimaryColor"),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(orderLabel, 0);
                // STT holds the row's order number, shown in the primary color.
                orderLabel.SetBinding(Label.TextProperty, new Binding("STT"));
                grid.Children.Add(orderLabel);

                var driverNameLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(driverNameLabel, 1);
                driverNameLabel.SetBinding(Label.TextProperty, new Binding("DriverName"));
                grid.Children.Add(driverNameLabel);

                var averageScoreLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(averageScoreLabel, 2);
                averageScoreLabel.SetBinding(Label.TextProperty, new Binding("AverageScore"));
                grid.Children.Add(averageScoreLabel);

                var averageRankLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(averageRankLabel, 3);
                // The span comes from the page view model, not the row. A value of 2 stretches the
                // rank label over column 4 as well, which the detail layout otherwise occupies.
                averageRankLabel.SetBinding(Grid.ColumnSpanProperty, new Binding("BindingContext.ColumnSpan", source: root));
                averageRankLabel.SetBinding(Label.TextProperty, new Binding("AverageRank"));
                grid.Children.Add(averageRankLabel);

                var detailLayout = new StackLayout
                {
                    Spacing = 0d
                };
                Grid.SetColumn(detailLayout, 4);
                // The inverting converter shows the detail column only while IsShowMonth is false.
                detailLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsShowMonth",
                    converter: (IValueConverter)FindResource("InvertBooleanConverter"),
                    source: root));

                var detailIcon = new IconView
                {
                    Foreground = (Color)FindResource("TextPrimaryColor"),
                    HeightRequest = 15d,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 15d
                };
                // This per-row flag is applied on top of the layout's visibility, so the icon
                // shows only when both are true.
                detailIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleViewButton"));
                detailIcon.SetValue(IconView.SourceProperty, "ic_search");

                var detailTap = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                // The command lives on the page view model, so the source is `root` and not the
                // row.
                detailTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PushDetailRankCommand", source: root));
                // The path "." passes the row item itself, which lets the command know which
                // ranking row was tapped.
                detailTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                detailIcon.GestureRecognizers.Add(detailTap);

                detailLayout.Children.Add(detailIcon);
                grid.Children.Add(detailLayout);

                return grid;
            });
        }

        /// <summary>
        /// Looks in the view's own dictionary first, so a local entry overrides an application-wide
        /// one with the same key.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
