/*
 * Builds the templates for the report table's stop-count and air-conditioner-minutes columns, plus
 * a resource lookup that the cell template uses for its font size.
 */
using BriviRel.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class ActivitySummariesReportPage : ContentPage
    {
        private DataTemplate CreateNumberOfStopParkingHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("ActivitySummariesReport_Table_NumberOfStopParking"));
        }

        private DataTemplate CreateStopCountCellTemplate()
        {
            // The factory lambda runs once for each cell the table creates, so every row gets its
            // own label instead of sharing one.
            return new DataTemplate(() =>
            {
                // The cast to double fails if the resource found for "FontSize10" holds any other
                // type.
                var label = new Label
                {
                    FontSize = (double)FindResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The path is resolved against each row's binding context, so the label shows that
                // row's StopCount.
                label.SetBinding(Label.TextProperty, "StopCount");
                return label;
            });
        }

        private DataTemplate CreateMinutesTurnOnAirConditionerHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("ActivitySummariesReport_Table_MinutesTurnOnAirConditioner"));
        }

        private object FindResource(string key)
        {
            // Page resources are checked first, so a page entry overrides an application entry
            // with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
