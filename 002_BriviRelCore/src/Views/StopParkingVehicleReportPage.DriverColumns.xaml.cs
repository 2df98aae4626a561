/*
 * Builds the header and cell templates for the temperature and driver-name columns of the stop and
 * parking report table. Each method returns a DataTemplate whose lambda runs whenever the table
 * needs a new view, so every header or row gets its own Label.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.Models;
using BriviRel.Core.ViewModels;
using BriviRel.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BriviRel.Core.Views
{
    public partial class StopParkingVehicleReportPage : ContentPage
    {

        private DataTemplate CreateTemperatureCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontSize = (double)FindStaticResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The binding looks up the Temperature property by name on the row's
                // BindingContext. If that property is missing, the cell stays empty instead of
                // throwing.
                label.SetBinding(Label.TextProperty, "Temperature");
                return label;
            });
        }

        private DataTemplate CreateDriverNameHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = new TranslateResourceExtension { Text = "StopParkingReport_Table_DriverName" }.ProvideValue(null),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // A dynamic resource keeps the header colour in step if the WhiteColor entry is
                // replaced later.
                label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                return label;
            });
        }

        private DataTemplate CreateDriverNameCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontSize = (double)FindStaticResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The driver-name cell uses the same size and centring as the temperature cell, so
                // both columns line up.
                label.SetBinding(Label.TextProperty, "DriverName");
                return label;
            });
        }
    }
}
