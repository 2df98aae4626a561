/*
 * Supplies the grid's code-name, employee-code and phone column templates for the stop-parking
 * report page. Header templates reuse CreateHeaderLabel with a translation key. The cell template
 * builds a centred label bound to each row's EmployeeCode and sizes its font through
 * FindPageResource, which checks the page's resources before the application's.
 */
namespace BriviRel.Core.Views
{
    using BriviRel.Core.Helpers;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class StopParkingVehicleReportPage : ContentPage
    {
        private DataTemplate CreateCodeNameHeaderTemplate()
        {
            // The factory runs for each header instance, so the text is translated at creation
            // time.
            return new DataTemplate(() => CreateHeaderLabel("StopParkingReport_Table_CodeName"));
        }

        private DataTemplate CreateEmployeeCodeCellTemplate()
        {
            return new DataTemplate(() =>
            {
                // FontSize10 is looked up each time a cell is built, so a value that is not a
                // double makes the cast throw then.
                var label = new Label
                {
                    FontSize = (double)FindPageResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Bound by property name against each row, so a mismatch leaves the cell blank
                // without an error.
                label.SetBinding(Label.TextProperty, new Binding("EmployeeCode"));
                return label;
            });
        }

        private DataTemplate CreatePhoneHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("StopParkingReport_Table_Phone"));
        }

        private object FindPageResource(string key)
        {
            // A page entry hides an application entry with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // Falls back to the application dictionary; the indexer throws if the key is missing
            // there too.
            return Application.Current.Resources[key];
        }
    }
}
