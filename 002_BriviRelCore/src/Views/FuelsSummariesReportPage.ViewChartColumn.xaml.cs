/*
 * Builds, in code, the header and cell templates for a chart column of the fuels summaries report.
 * The header is a bold centred label with translated text. Each cell holds a chart icon, and one
 * tap runs the page view model's PushToChartCommand with that row's OrderNumber.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BriviRel.Entities;
using BriviRel.Core.ViewModels;
using BriviRel.Controls;
using BriviRel.Core.Controls;
using BriviRel.Core.Helpers;

namespace BriviRel.Core.Views
{
    public partial class FuelsSummariesReportPage : ContentPage
    {
        /// <summary>
        /// Each read of this property makes a new DataTemplate, whose factory builds a fresh view
        /// for each header it renders.
        /// </summary>
        private DataTemplate ViewChartHeaderTemplate => new DataTemplate(CreateViewChartHeader);

        private DataTemplate ViewChartCellTemplate => new DataTemplate(CreateViewChartCell);

        private object CreateViewChartHeader()
        {
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            var translate = new TranslateResourceExtension { Text = "FuelsSummariesReport_Label_ViewChart" };
            // The text is resolved once, when the label is built, with no service provider, so it
            // will not follow a later language change.
            label.Text = (string)((IMarkupExtension)translate).ProvideValue(null);
            label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");

            return label;
        }

        private object CreateViewChartCell()
        {
            var stack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 1,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The source is the page, so the command comes from the page's view model rather than
            // from the row item.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PushToChartCommand", source: this));
            // This binding has no source, so it resolves against the row's own BindingContext.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("OrderNumber"));
            stack.GestureRecognizers.Add(tap);

            var icon = new IconView
            {
                HeightRequest = 20,
                WidthRequest = 20,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            icon.SetDynamicResource(IconView.ForegroundProperty, "BlackColor");
            icon.SetValue(IconView.SourceProperty, "ic_chart.png");
            stack.Children.Add(icon);

            return stack;
        }
    }
}
