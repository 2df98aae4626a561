/*
 * Builds code-defined data templates: two cell templates that show a bound property (Vmax or
 * MinutesOfAirConditioningOn) as a centered label, and a bold, centered header whose text comes
 * from a translation key. Both cell templates share one label factory, which sizes text from the
 * FontSize10 resource, looking in the page's resources before the application's.
 */
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using BriviRel.Utilities;
using Syncfusion.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivitySummariesReportPage : ContentPage
    {
        public ActivitySummariesReportPage()
        {
            InitializeComponent();
        }

        private DataTemplate CreateAirConditioningCellTemplate()
        {
            // The lambda runs each time the template is inflated, so every cell gets its own new
            // label.
            return new DataTemplate(() => CreateCenteredValueLabel("MinutesOfAirConditioningOn"));
        }

        private DataTemplate CreateVmaxHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "ActivitySummariesReport_Table_Vmax" }).ProvideValue(null),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // A dynamic resource keeps the color tied to the WhiteColor key, so replacing that
                // resource later updates the header.
                label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                return label;
            });
        }

        private DataTemplate CreateVmaxCellTemplate()
        {
            return new DataTemplate(() => CreateCenteredValueLabel("Vmax"));
        }

        private Label CreateCenteredValueLabel(string path)
        {
            var label = new Label
            {
                FontSize = GetFontSize10(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The path is resolved against whatever BindingContext the label is given.
            label.SetBinding(Label.TextProperty, new Binding(path));
            return label;
        }

        private double GetFontSize10()
        {
            // A page-level FontSize10 overrides the application one; a value that is not a double
            // makes the cast throw.
            if (Resources != null && Resources.TryGetValue("FontSize10", out var value))
            {
                return (double)value;
            }
            return (double)Application.Current.Resources["FontSize10"];
        }
    }
}
