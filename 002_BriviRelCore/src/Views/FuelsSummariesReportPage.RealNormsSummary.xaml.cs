/*
 * Builds a DataTemplate for the real-norms summary whose content is a centered, single-line label
 * wrapped in a horizontal stack, with the label's text produced by a converter from the item it is
 * bound to.
 */
using System.Collections.Generic;
using Syncfusion.XlsIO;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class FuelsSummariesReportPage : ContentPage
    {
        private DataTemplate CreateRealNormsTemplate()
        {
            // The factory runs each time the template is instantiated, so every use gets its own
            // label and layout rather than sharing one instance.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontSize = (double)FindStaticResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The "." path binds the whole binding context instead of one property, and
                // dataGrid is passed along as the converter parameter.
                label.SetBinding(Label.TextProperty,
                    new Binding(".",
                        converter: (IValueConverter)FindStaticResource("SummaryRealNormsOfGasonlineConverter"),
                        converterParameter: dataGrid));

                var layout = new StackLayout { Orientation = StackOrientation.Horizontal };
                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
