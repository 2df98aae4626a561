/*
 * Builds the cell and header templates for a report grid column. Each cell shows its row's
 * PrivateCode in a centered, small-font label, and the header shows a bold, centered, translated
 * date caption. The font size comes from a resource lookup that checks the page before the
 * application.
 */
using System.Collections.Generic;
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using BriviRel.Service;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class StopParkingVehicleReportPage : ContentPage
    {
        /// <summary>
        /// The font size is read each time a cell label is created, so a missing "FontSize10" key
        /// throws at that point.
        /// </summary>
        private DataTemplate CreatePrivateCodeCellTemplate()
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
                // Binds by name to the PrivateCode property of each row's binding context.
                label.SetBinding(Label.TextProperty, "PrivateCode");
                return label;
            });
        }

        private DataTemplate CreateDateHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                // The caption is translated each time a label is created, by calling the markup
                // extension directly with a null service provider.
                var label = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "StopParkingReport_Table_Date" }).ProvideValue(null),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Set as a dynamic resource, so the header text follows later changes to
                // "WhiteColor".
                label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                return label;
            });
        }

        private object FindStaticResource(string key)
        {
            // A page resource wins over an application resource with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            // Throwing here means the (double) cast in the cell template never receives null.
            throw new KeyNotFoundException("StaticResource not found for key " + key);
        }
    }
}
