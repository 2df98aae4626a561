/*
 * Supports a station report page that lists vehicle rows in a Syncfusion data grid. It collects
 * the rows the user selects, clears the grid's selection when the page scrolls, and builds the
 * templates for a serial-number column. Selection events append rows to a shared list. Scrolling
 * clears only the grid's visible selection and leaves that list as it is. The header template gets
 * its text from a translated resource key, and each cell shows the row's RowNumber.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using BriviRel.Utilities;
using FFImageLoading.Forms;
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfCalendar.XForms;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfPicker.XForms;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Essentials;
using Xamarin.Forms;
using static System.Net.Mime.MediaTypeNames;

namespace BriviRel.Core.Views.Report.StationDetails
{
    public partial class StationDetailsPage : ContentPage
    {
        ObservableCollection<VehicleDataModel> vehicle;
        /// <summary>
        /// Rows are only ever appended here, so a row selected, cleared and selected again is
        /// stored twice.
        /// </summary>
        List<object> selection = new List<object>();

        void DataGrid_SelectionChanged(object sender, Syncfusion.SfDataGrid.XForms.DataGridSelectionChangedEventArgs e)
        {

            var items = e.AddedItems;
            if (items != null && items.Count > 0)
            {

                foreach (var item in items)
                {
                    // The `as` cast yields null for any item that is not a VehicleDataModel, and
                    // that null is still added to the list.
                    var data = item as VehicleDataModel;
                    selection.Add(data);
                }
            }


        }

        void OnScrolling(object sender, ScrollEventArgs e)
        {
            // This resets the grid's highlighted rows on every scroll event, but the selection
            // list keeps its entries.
            dataGrid.SelectionController.ClearSelections();

        }

        DataTemplate GetSerialHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = new TranslateResourceExtension { Text = "ReportStation_Header_TitleSerial" }.ProvideValue(null),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // This is a dynamic resource, so the header colour follows any later change to the
                // "WhiteColor" resource.
                label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                return label;
            });
        }

        DataTemplate GetSerialCellTemplate()
        {
            return new DataTemplate(() =>
            {
                // The FontSize cast throws if "FontSize10" is missing from the application
                // resources or is not a double.
                var label = new Label
                {
                    FontSize = (double)Xamarin.Forms.Application.Current.Resources["FontSize10"],
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The label text binds to RowNumber on each cell's binding context.
                label.SetBinding(Label.TextProperty, "RowNumber");

                var layout = new StackLayout();
                layout.Children.Add(label);
                return layout;
            });
        }

    }
}
