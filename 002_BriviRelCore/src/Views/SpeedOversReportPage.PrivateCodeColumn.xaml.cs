/*
 * Builds two views for the speed-overs report grid in code: a button cell that shows a row's
 * private code and runs the page's vehicle-detail command, and a bold, centred header label with
 * translated date text.
 */
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class SpeedOversReportPage : ContentPage
    {
        private View CreatePrivateCodeCell()
        {
            var button = new Button
            {
                BackgroundColor = Color.Transparent
            };

            // The row item is the button's own context, so the command is taken from the element
            // found by the name this; OrderNumber is passed as the parameter.
            button.SetBinding(Button.CommandProperty, new Binding("BindingContext.DetailVehicleCommand", source: FindByName("this")));
            button.SetBinding(Button.CommandParameterProperty, new Binding("OrderNumber"));
            // The cast throws unless FontSize10 exists and holds a double.
            button.FontSize = (double)Application.Current.Resources["FontSize10"];
            button.SetBinding(Button.TextProperty, new Binding("PrivateCode"));
            button.SetDynamicResource(Button.TextColorProperty, "PrimaryColor");

            return button;
        }

        private View CreateDateHeader()
        {
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // The markup extension is called directly with no service provider, so the text is set
            // once.
            label.Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "SpeedOversReport_Table_Date" }).ProvideValue(null);
            label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            label.VerticalOptions = LayoutOptions.FillAndExpand;
            label.HorizontalTextAlignment = TextAlignment.Center;
            label.VerticalTextAlignment = TextAlignment.Center;

            return label;
        }
    }
}
