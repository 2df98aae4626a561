/*
 * Builds views for the activity details report table: static header labels for the time-active and
 * GPS-kilometre columns, built from resource keys, and a centred total-times cell bound to its
 * row.
 */
using BriviRel.Entities;
using BriviRel.Service;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfPicker.XForms;
using Xamarin.Essentials;
using Prism.Navigation;
using Prism.Events;
using Syncfusion.SfDataGrid.XForms.Renderers;
using Newtonsoft.Json;
using Microsoft.AppCenter.Crashes;
using BriviRel.Core.Helpers;
using System.Linq.Expressions;

namespace BriviRel.Core.Views
{
    public partial class ActivityDetailsReportPage : ContentPage
    {
        private static View CreateTimeActiveHeader()
        {
            return CreateHeaderLabel("DetailsReport_Table_TimeActive");
        }

        private View CreateTotalTimesCell()
        {
            // The resource named FontSize10 must hold a boxed double; any other type makes the
            // cast throw.
            var label = new Label
            {
                FontSize = (double)FindStaticResource("FontSize10"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The escaped colon is a literal separator; for a TimeSpan, hh is the hours part
            // without days, so 1 day 2 h 5 min renders as 02:05.
            label.SetBinding(Label.TextProperty, new Binding("TotalTimes", stringFormat: "{0:hh\\:mm}"));
            return label;
        }

        private static View CreateKmGpsHeader()
        {
            return CreateHeaderLabel("DetailsReport_Table_KmGPS");
        }

    }
}
