/*
 * Builds the data templates for the norm columns on this page: a header template showing a bold,
 * centred, translated title in the "WhiteColor" resource colour, and two cell templates that
 * differ only in the bound property. Each template's factory delegate creates a new Label every
 * time it runs.
 */
using BriviRel.Core.Helpers;
using Prism.Navigation;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views.Report.TransportBusiness
{
    public partial class TransportBusinessPage : ContentPage
    {
        private DataTemplate CreateConstantNormsCellTemplate()
        {
            return new DataTemplate(() => CreateNormCellLabel("ConstantNorms"));
        }

        private DataTemplate CreateQuotaFuelConsumeHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = (string)((IMarkupExtension)new TranslateResourceExtension
                    {
                        Text = "ReportBusiness_Header_QuotaFuelConsume"
                    }).ProvideValue(null),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // A dynamic resource keeps the header text colour in step if "WhiteColor" is
                // replaced at runtime.
                label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                return label;
            });
        }

        private DataTemplate CreateNormsCellTemplate()
        {
            return new DataTemplate(() => CreateNormCellLabel("Norms"));
        }

        /// <summary>
        /// The path names the property read from each cell label's binding context.
        /// </summary>
        private Label CreateNormCellLabel(string path)
        {
            var label = new Label
            {
                FontSize = (double)FindStaticResource("FontSize10"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The format keeps at most two decimals and drops trailing zeros, so 3.456 shows
            // "3.46" and 7.0 shows "7".
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: "{0:0.##}"));
            return label;
        }

    }
}
