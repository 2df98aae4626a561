/*
 * Builds the header and cell label templates for a status column on the signal-loss report page,
 * while the constructor loads the page's XAML. Each template's factory creates a new label
 * whenever the template is instantiated.
 */
using BriviRel.Core.Extensions;
using BriviRel.Core.Helpers;
using BriviRel.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class SignalLossReportPage : ContentPage
    {
        public SignalLossReportPage()
        {
            InitializeComponent();
        }

        private static DataTemplate CreateStatusHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontAttributes = FontAttributes.Bold
                };
                // The translation markup extension is run directly with a null service provider,
                // and the cast leaves the text null if the result is not a string.
                label.Text = ((IMarkupExtension)new TranslateResourceExtension { Text = "ReportSignalLoss_TitleStatus" }).ProvideValue(null) as string;
                // A dynamic resource keeps the header colour in step with later changes to
                // "WhiteColor".
                label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                return label;
            });
        }

        private static DataTemplate CreateStatusCellTemplate()
        {
            return new DataTemplate(() =>
            {
                // The cast requires an application resource "FontSize10" that holds a double.
                var label = new Label
                {
                    FontSize = (double)Application.Current.Resources["FontSize10"],
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Each cell shows the Status property of its binding context.
                label.SetBinding(Label.TextProperty, "Status");
                return label;
            });
        }
    }
}
