/*
 * Builds in code the row template for a bindable layout in this view and attaches it in the
 * constructor. Each row is a two-column grid: a right-aligned name on the left, and on the right a
 * bar whose width comes from the item, next to a small pill with the item's display value. Each
 * item's binding context must offer Name, Width and ValueDisplay. Only the pill's text color is
 * looked up in resources.
 */
using BriviRel.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KpiDriverGeneralPointMeTab : ContentView
    {
        #region Fields

        #endregion
        #region Constructors
        public KpiDriverGeneralPointMeTab()
        {
            // InitializeComponent runs first so the elements declared in XAML exist before the
            // template is attached to violateInfos.
            InitializeComponent();
            BindableLayout.SetItemTemplate(violateInfos, PointItemTemplate);
        }

        #endregion

        #region Templates

        /// <summary>
        /// Every read builds a new DataTemplate, and the template calls CreatePointItemView once
        /// per item, so each row gets its own controls.
        /// </summary>
        private DataTemplate PointItemTemplate => new DataTemplate(CreatePointItemView);

        private View CreatePointItemView()
        {
            // Star widths share the space left after spacing as 40/60: a 200-unit row leaves 190,
            // which gives 76 to the name and 114 to the value area.
            var itemGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(.4, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(.6, GridUnitType.Star) }
                },
                ColumnSpacing = 10
            };

            var nameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                TextColor = Color.FromRgb(0, 89, 89),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            nameLabel.SetBinding(Label.TextProperty, "Name");
            Grid.SetColumn(nameLabel, 0);
            itemGrid.Children.Add(nameLabel);

            var valueGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                ColumnSpacing = 5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(valueGrid, 1);

            var barFrame = new Frame
            {
                Padding = new Thickness(0),
                CornerRadius = 10f,
                HasShadow = false,
                HeightRequest = 20,
                Background = new LinearGradientBrush
                {
                    EndPoint = new Point(1, 0),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(45, 167, 167), 1f),
                        new GradientStop(Color.FromRgb(102, 208, 208), 1f)
                    }
                }
            };
            // The bar sits in an Auto column, so the bound Width alone sets the bar's length and
            // where the pill starts.
            barFrame.SetBinding(VisualElement.WidthRequestProperty, "Width");
            Grid.SetColumn(barFrame, 0);
            valueGrid.Children.Add(barFrame);

            var valueLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = GetColorResource("WhiteColor"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            valueLabel.SetBinding(Label.TextProperty, "ValueDisplay");

            var valueFrame = new Frame
            {
                Padding = new Thickness(1),
                BackgroundColor = Color.FromRgb(0, 171, 225),
                CornerRadius = 10f,
                HasShadow = false,
                HeightRequest = 20,
                WidthRequest = 30,
                Content = valueLabel
            };
            Grid.SetColumn(valueFrame, 1);
            valueGrid.Children.Add(valueFrame);

            itemGrid.Children.Add(valueGrid);

            return itemGrid;
        }

        /// <summary>
        /// This view's own resources are checked before the application's, so a local entry wins
        /// over an application one. A missing key or a value that is not a Color gives
        /// default(Color).
        /// </summary>
        private Color GetColorResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value) && value is Color color)
            {
                return color;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue) && appValue is Color appColor)
            {
                return appColor;
            }
            return default(Color);
        }

        #endregion
    }
}
