/*
 * Hides the chart's default trackball labels on the fuel report page and defines a template for a
 * custom fuel label. The label shows an icon and a bound title on one row, with the liters figure
 * beneath them.
 */
using BriviRel.Core.Controls;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class ChartFuelReportPage : ContentPage
    {
        public ChartFuelReportPage()
        {
            InitializeComponent();
            // The trackball field is created by InitializeComponent, so this subscription must
            // come after that call.
            trackball.LabelCreated += Trackball_LabelCreated;
        }

        private void Trackball_LabelCreated(object sender, Syncfusion.SfChart.XForms.LabelEventArgs e)
        {

            // Cancelling each LabelCreated event stops the chart from drawing its built-in
            // trackball label.
            e.Cancel = true;
        }

        private static DataTemplate CreateFuelLabelTemplate()
        {
            // The lambda runs once for each templated item, so every label gets fresh views. Its
            // bindings need a BindingContext that exposes Title and NumberOfLiters.
            return new DataTemplate(() =>
            {
                var icon = new IconView()
                {
                    HeightRequest = 20,
                    WidthRequest = 20,
                    VerticalOptions = LayoutOptions.Center,
                };
                icon.SetValue(IconView.SourceProperty, "ic_nl.png");
                // As a dynamic resource, the icon's color follows later changes to PrimaryColor.
                icon.SetDynamicResource(IconView.ForegroundProperty, "PrimaryColor");

                var title = new Label()
                {
                    FontSize = 14,
                    VerticalOptions = LayoutOptions.Center,
                };
                title.SetBinding(Label.TextProperty, "Title");

                var liters = new Label()
                {
                    FontSize = 14,
                    TextColor = Color.OrangeRed,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Center,
                };
                // For example, a NumberOfLiters of 42.5 displays as "42.5L".
                liters.SetBinding(Label.TextProperty, "NumberOfLiters", stringFormat: "{0}L");

                return new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.Center,
                    Children =
                    {
                        new StackLayout()
                        {
                            Orientation = StackOrientation.Horizontal,
                            Spacing = 10,
                            Children =
                            {
                                icon,
                                title
                            }
                        },
                        liters
                    }
                };
            });
        }

    }
}
