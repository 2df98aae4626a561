/*
 * Supplies DataTemplates for the stop-time columns of a partial report page: two header templates
 * that pass string keys to CreateHeaderLabel, and a cell template that shows each row's
 * TotalTimeStop value in a centred label.
 */
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Prism.Services;
using Syncfusion.XlsIO;
using Xamarin.Forms.Xaml;
namespace BriviRel.Core.Views
{
    public partial class StopParkingVehicleReportPage : ContentPage
    {
        private DataTemplate CreateTimeHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("StopParkingReport_Table_Time"));
        }

        private DataTemplate CreateTotalTimeStopCellTemplate()
        {
            // The factory lambda runs each time the template is used, so every cell gets its own
            // Label instance.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontSize = (double)FindStaticResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                // The path resolves against the cell's binding context, so the property must exist
                // there by this exact name.
                label.SetBinding(Label.TextProperty, "TotalTimeStop");
                label.VerticalOptions = LayoutOptions.FillAndExpand;
                label.VerticalTextAlignment = TextAlignment.Center;
                return label;
            });
        }

        private DataTemplate CreateStopParkingTimeHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("StopParkingReport_Table_StopParkingTime"));
        }

    }
}
