/*
 * Builds the data templates for the active-time columns of the activity summary grid. Two are
 * header templates that pass a resource key to the shared CreateHeaderLabel helper. The third is a
 * cell template that shows each row's JoinActivityTimes value in a centered label.
 */
using Microsoft.AppCenter.Crashes;
using Syncfusion.SfDataGrid.XForms;

using Syncfusion.XForms.Buttons;

using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using BriviRel.Core.Helpers;
using BriviRel.Core;
using BriviRel.Core.Views;
using BriviRel.Controls;
using Sharpnado.MaterialFrame;
using LibVLCSharp.Forms.Shared;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace BriviRel.Core.Views
{
    public partial class ActivitySummariesReportPage : ContentPage
    {
        private DataTemplate CreateActiveTimeHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("ActivitySummariesReport_Table_ActiveTime"));
        }

        private DataTemplate CreateJoinActivityTimesCellTemplate()
        {
            // The factory lambda runs each time the template is instantiated, so every cell gets
            // its own label instead of sharing one.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontSize = (double)GetStaticResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The path is resolved against each row's binding context, so row objects need a
                // JoinActivityTimes property for text to appear.
                label.SetBinding(Label.TextProperty, "JoinActivityTimes");
                return label;
            });
        }

        private DataTemplate CreateStopParkingTimeHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("ActivitySummariesReport_Table_StopParkingTime"));
        }

    }
}
