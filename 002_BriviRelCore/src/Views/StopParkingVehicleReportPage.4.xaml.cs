using BriviRel.Core.Helpers;
using BriviRel.Core.Resource;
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
            // The factory runs once for each cell, so every row gets its own label bound to that
            // row's TotalTimeStop.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontSize = (double)FindStaticResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center
                };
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

        private Label CreateHeaderLabel(string resourceKey)
        {
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            IMarkupExtension translation = new TranslateResourceExtension { Text = resourceKey };
            label.Text = (string)translation.ProvideValue(null);
            // Dynamic resource, so the header colour follows later changes to WhiteColor. The text
            // on the line above is a plain string set once.
            label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            label.VerticalOptions = LayoutOptions.FillAndExpand;
            label.HorizontalTextAlignment = TextAlignment.Center;
            label.VerticalTextAlignment = TextAlignment.Center;
            return label;
        }

        /// <summary>
        /// Looks in the page's own resources first, then falls back to the application's. A key
        /// found in neither throws from the application dictionary's indexer.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
