/*
 * Builds in code the column templates for the stop-and-parking vehicle report grid. A shared
 * Translate helper resolves localized header text, and each template property returns a new
 * DataTemplate whose factory creates centered labels. Header templates show bold text colored by
 * the "WhiteColor" resource, while the serial cell template binds to each row's OrderNumber.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BriviRel.Core.Helpers;

namespace BriviRel.Core.Views
{
    public partial class StopParkingVehicleReportPage : ContentPage
    {
        /// <summary>The report's grid, as the page leaving it names it.</summary>
        private Syncfusion.SfDataGrid.XForms.SfDataGrid StopParkingVehicleReportGrid => dataGrid;

        /// <summary>
        /// Runs the translation markup extension directly with a null service provider and casts
        /// its result to string.
        /// </summary>
        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateResourceExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// Each read of this property creates a new DataTemplate; its lambda runs whenever the grid
        /// instantiates the template's content.
        /// </summary>
        private DataTemplate SerialHeaderTemplate => new DataTemplate(() =>
        {
            Label label = new Label();
            label.HorizontalOptions = LayoutOptions.FillAndExpand;
            label.FontAttributes = FontAttributes.Bold;
            label.Text = Translate("StopParkingReport_Table_Serial");
            // A dynamic resource lets the text color follow later changes to the "WhiteColor"
            // entry.
            label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            label.VerticalOptions = LayoutOptions.FillAndExpand;
            label.XAlign = TextAlignment.Center;
            label.YAlign = TextAlignment.Center;

            return label;
        });

        private DataTemplate SerialCellTemplate => new DataTemplate(() =>
        {
            StackLayout stack = new StackLayout();

            Label label = new Label();
            // Read once when the cell is built, so later changes to FontSize10 are not picked up;
            // the unboxing cast requires the resource to be a double.
            label.FontSize = (double)Application.Current.Resources["FontSize10"];
            label.HorizontalOptions = LayoutOptions.FillAndExpand;
            // The path resolves against the BindingContext of the row the cell belongs to.
            label.SetBinding(Label.TextProperty, "OrderNumber");
            label.VerticalOptions = LayoutOptions.FillAndExpand;
            label.XAlign = TextAlignment.Center;
            label.YAlign = TextAlignment.Center;
            stack.Children.Add(label);

            return stack;
        });

        private DataTemplate VehiclePlateHeaderTemplate => new DataTemplate(() =>
        {
            Label label = new Label();
            label.HorizontalOptions = LayoutOptions.FillAndExpand;
            label.FontAttributes = FontAttributes.Bold;
            label.Text = Translate("StopParkingReport_Table_VehiclePlate");
            label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            label.VerticalOptions = LayoutOptions.FillAndExpand;
            label.XAlign = TextAlignment.Center;
            label.YAlign = TextAlignment.Center;

            return label;
        });
    }
}
