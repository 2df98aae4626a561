/*
 * Builds in code the cell and header templates for the time and velocity columns of a speed report
 * page. Each method returns a DataTemplate whose factory lambda runs every time a cell or header
 * is created. Resources are therefore looked up and bindings set on each new view, not once per
 * template.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.Resources;
using FontAwesome;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class QCVN31SpeedReportPage : ContentPage
    {
        private DataTemplate CreateTimeCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout { Spacing = 1 };

                var label = new Label
                {
                    FontSize = (double)FindStaticResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Shows the row item's DT value through the DateTimeViewConverter resource, which
                // is fetched inside the factory when each cell is built.
                label.SetBinding(Label.TextProperty, new Binding("DT", converter: (IValueConverter)FindStaticResource("DateTimeViewConverter")));
                // A dynamic resource, so the text color follows later changes to PrimaryColor.
                label.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");

                layout.Children.Add(label);
                return layout;
            });
        }

        private DataTemplate CreateVelocityHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                // The header text comes from ProvideValue and is cast to a string, so it is set
                // once when the label is built rather than bound.
                var label = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "ReportQCVN31Speed_Label_Velocity" }).ProvideValue(null),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Uses the WhiteColor resource, not PrimaryColor as the time cells do.
                label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                return label;
            });
        }

    }
}
