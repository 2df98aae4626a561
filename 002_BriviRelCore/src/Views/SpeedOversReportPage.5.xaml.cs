using BriviRel.Core.Helpers;
using BriviRel.Core.ViewModels.Report.SpeedOvers;
using BriviRel.Entities;
using Xamarin.Forms;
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

        private DataTemplate CreateSpeedOverDistanceCellTemplate()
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
                // Binds by property name on each row's item, and an unmatched name leaves the cell
                // blank rather than throwing.
                label.SetBinding(Label.TextProperty, "SpeedOverDistance");
                return label;
            });
        }

        private DataTemplate CreateVmaxHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "SpeedOversReport_Table_Vmax" }).ProvideValue(null),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Bound as a dynamic resource, so the colour follows later changes to the
                // "WhiteColor" entry.
                label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                return label;
            });
        }

        private DataTemplate CreateVmaxCellTemplate()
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
                label.SetBinding(Label.TextProperty, "Vmax");
                return label;
            });
        }

        /// <summary>
        /// Looks up the page's own dictionary first, then falls back to the application dictionary.
        /// The fallback indexer throws KeyNotFoundException when the key exists in neither, so a
        /// missing font-size key fails when a cell is built, not at page load.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
