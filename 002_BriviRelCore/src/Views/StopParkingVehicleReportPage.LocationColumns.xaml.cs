/*
 * Supplies column templates for the stop-parking report table: the phone and address cell
 * templates build centered labels whose text binds to a property of each row item, and the
 * stop-location header template delegates to CreateHeaderLabel.
 */
using BriviRel.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class StopParkingVehicleReportPage : ContentPage
    {

        private DataTemplate CreatePhoneCellTemplate() => new DataTemplate(() => CreateCellLabel("Phone"));

        private DataTemplate CreateStopLocationHeaderTemplate() => new DataTemplate(() => CreateHeaderLabel("StopParkingReport_Table_StopLocation"));

        private DataTemplate CreateAddressCellTemplate() => new DataTemplate(() => CreateCellLabel("Address"));

        /// <summary>
        /// Each template invocation calls this again, so every cell gets its own label; the
        /// FontSize10 value is cast to double.
        /// </summary>
        private Label CreateCellLabel(string path)
        {
            var label = new Label
            {
                FontSize = (double)FindStaticResource("FontSize10"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The path resolves against the label's BindingContext, so "Address" reads the row
            // item's Address property.
            label.SetBinding(Label.TextProperty, new Binding(path));
            return label;
        }

    }
}
