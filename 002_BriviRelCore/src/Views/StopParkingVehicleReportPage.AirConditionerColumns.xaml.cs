/*
 * Builds the report page's grid plumbing: the constructor sets SyncNotificationHelper.StopParking
 * to zero, Destroy releases the grid, and factory methods return data templates for the air
 * conditioner and temperature columns. Both header templates share CreateHeaderLabel for a bold,
 * centered, translated label, while the cell template binds a label to each row's
 * MinutesOfAirConditioningOn.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.Models;
using BriviRel.Entities;
using Syncfusion.Data.Extensions;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StopParkingVehicleReportPage : ContentPage, Prism.Navigation.IDestructible
    {
        public StopParkingVehicleReportPage()
        {
            InitializeComponent();

            SyncNotificationHelper.StopParking = 0;
        }

        // Once the page is closed: the vehicle look-up covering it must not empty its grid.
        public void Destroy()
        {
            // The items and columns are released before Dispose, so the disposed grid no longer
            // references them.
            StopParkingVehicleReportGrid.ItemsSource = null;
            StopParkingVehicleReportGrid.Columns.Clear();
            StopParkingVehicleReportGrid.Dispose();
        }

        private static DataTemplate CreateAirConditionerHeaderTemplate()
        {
            // The factory runs each time the template is realized, so every header gets its own
            // new label.
            return new DataTemplate(() => CreateHeaderLabel("StopParkingReport_Table_MinutesTurnOnAirConditioner"));
        }

        private static DataTemplate CreateAirConditionerCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontSize = (double)Application.Current.Resources["FontSize10"],
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The path is resolved against each row's binding context.
                label.SetBinding(Label.TextProperty, "MinutesOfAirConditioningOn");
                return label;
            });
        }

        private static DataTemplate CreateTemperatureHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("StopParkingReport_Table_Temperature"));
        }

        private static Label CreateHeaderLabel(string textKey)
        {
            var translate = new TranslateResourceExtension { Text = textKey };
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Text = (string)((IMarkupExtension)translate).ProvideValue(null)
            };
            // A dynamic resource keeps the color in step if WhiteColor is replaced at runtime.
            label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            return label;
        }
    }
}
