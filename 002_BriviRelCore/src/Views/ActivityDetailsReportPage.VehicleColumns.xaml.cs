/*
 * Builds the Syncfusion data grid templates for the vehicle columns of the activity details
 * report. Header templates pass a key to the shared header-label helper, and the type cell shows a
 * centered label.
 */
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using BriviRel.Utilities;
using Syncfusion.SfDataGrid;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class ActivityDetailsReportPage : ContentPage
    {
        private DataTemplate CreateVehicleTypeHeaderTemplate()
        {
            // The factory runs for each header it realizes, so no label instance is shared.
            return new DataTemplate(() => CreateHeaderLabel("DetailsReport_Table_VehicleType"));
        }

        private DataTemplate CreateVehicleTypeCellTemplate()
        {
            return new DataTemplate(() =>
            {
                // The cast requires the FontSize10 application resource to hold a double.
                var label = new Label
                {
                    FontSize = (double)Application.Current.Resources["FontSize10"],
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Resolved against each row's item, so cells show its NameType.
                label.SetBinding(Label.TextProperty, "NameType");
                return label;
            });
        }

        private DataTemplate CreateVehiclePlateHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("DetailsReport_Table_VehiclePlate"));
        }

    }
}
