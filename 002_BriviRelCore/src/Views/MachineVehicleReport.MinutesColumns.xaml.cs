/*
 * Supplies the grid's header and cell templates for the minutes and fuel columns, looking up style
 * values in the page's own resources before the application's. Each DataTemplate wraps a factory
 * that builds a new label whenever the grid needs one, so no label is shared between cells.
 */
using BriviRel.Core.ViewModels;
using BriviRel.Core.Models;
using Syncfusion.SfDataGrid.XForms;
using BriviRel.Core.Helpers;
using BriviRel.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BriviRel.Entities;

namespace BriviRel.Core.Views
{
    public partial class MachineVehicleReport : ContentPage
    {
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private DataTemplate CreateMinutesHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("ReportMachine_Label_Grid_Minutes"));
        }

        private DataTemplate CreateMinutesCellTemplate()
        {
            return new DataTemplate(() =>
            {
                // The FontSize10 resource must hold a double, or the cast throws while the cell is
                // being built.
                var label = new Label
                {
                    FontSize = (double)FindStaticResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Each row item must expose NumberMinutesTurn, because the binding reads it from
                // the cell's binding context.
                label.SetBinding(Label.TextProperty, "NumberMinutesTurn");
                return label;
            });
        }

        private DataTemplate CreateFuelHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("ReportMachine_Label_Grid_Fuel"));
        }

        private object FindStaticResource(string key)
        {
            // Page resources take priority, so a page can override an application-wide key of the
            // same name.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
