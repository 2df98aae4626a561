/*
 * Builds the to-date column header for a grid: a bold, centred label with translated text and a
 * theme-linked colour.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BriviRel.Core.Controls;
using BriviRel.Entities;
using DateTimeConverter = BriviRel.Core.DateTimeConverter;
using Syncfusion.ListView.XForms;
using System.ComponentModel;
using Syncfusion.SfDataGrid.XForms.Renderers;
using BriviRel.Core.Helpers;

namespace BriviRel.Core.Views
{

    public partial class MachineVehicleReport : ContentPage
    {

        private DataTemplate CreateToDateHeaderTemplate()
        {
            // The factory runs on every instantiation, so each header gets its own Label.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // If ProvideValue returns null, the null-conditional leaves Text null instead of
                // throwing.
                label.Text = new TranslateResourceExtension { Text = "Common_Label_Grid_ToDate" }.ProvideValue(null)?.ToString();
                // A dynamic resource link means replacing "WhiteColor" later also recolours
                // headers already shown.
                label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                return label;
            });
        }
    }
}
