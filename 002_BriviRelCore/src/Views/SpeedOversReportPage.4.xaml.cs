using BriviRel.ViewModel.Report;
using BriviRel.Utilities;
using BriviRel.Core.Views.Report;
using BriviRel.Core.Helpers;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using BriviRel.Core.Controls;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpeedOversReportPage : ContentPage
    {
        public SpeedOversReportPage()
        {
            InitializeComponent();
        }

        private DataTemplate CreateTimeHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("SpeedOversReport_Table_Time"));
        }

        private DataTemplate CreateTotalTimeCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontSize = (double)FindStaticResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The binding context is the row's item, so the items need a SpeedOverTotalTime
                // property.
                label.SetBinding(Label.TextProperty, "SpeedOverTotalTime");
                return label;
            });
        }

        private DataTemplate CreateDistanceHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("SpeedOversReport_Table_Distance"));
        }

        private static Label CreateHeaderLabel(string textKey)
        {
            var translation = new TranslateResourceExtension { Text = textKey };
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = (string)((IMarkupExtension)translation).ProvideValue(null),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // A dynamic resource, so the header colour follows any later change to "WhiteColor".
            label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            return label;
        }

        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            // Falls back to the application-wide dictionary when the page has no such key; the
            // indexer there throws if the key is missing in both places.
            return Application.Current?.Resources[key];
        }
    }
}
