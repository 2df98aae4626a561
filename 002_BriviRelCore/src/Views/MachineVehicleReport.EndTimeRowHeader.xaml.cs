/*
 * Builds the row header for a report grid, showing each row's EndTime as a time line above a date
 * line. Formatting and font size come from page or application resources.
 */
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class MachineVehicleReport : ContentPage
    {
        /// <summary>
        /// Each read returns a new DataTemplate, and its factory builds a fresh pair of labels for
        /// every row header, both bound to the row's EndTime.
        /// </summary>
        public DataTemplate ParkingActivityDetailsRowHeaderTemplate =>
            new DataTemplate(() =>
            {
                var stackLayout = new StackLayout();
                // The cast unboxes the resource, so it must be stored as a double.
                var label = new Label() {FontSize = (double) FindResource("FontSize10")};
                label.HorizontalOptions = LayoutOptions.FillAndExpand;
                label.SetBinding(Label.TextProperty,
                    new Binding("EndTime", converter: (IValueConverter) FindResource("TimeConverter")));
                label.VerticalOptions = LayoutOptions.FillAndExpand;
                label.XAlign = TextAlignment.Center;
                // Aligning the top label to its bottom and the lower label to its top draws the
                // time and date toward the header's middle.
                label.YAlign = TextAlignment.End;
                stackLayout.Children.Add(label);
                var label1 = new Label() {FontSize = (double) FindResource("FontSize10")};
                label1.HorizontalOptions = LayoutOptions.FillAndExpand;
                label1.SetBinding(Label.TextProperty,
                    new Binding("EndTime", converter: (IValueConverter) FindResource("DateConverter")));
                label1.VerticalOptions = LayoutOptions.FillAndExpand;
                label1.XAlign = TextAlignment.Center;
                label1.YAlign = TextAlignment.Start;
                stackLayout.Children.Add(label1);
                return stackLayout;
            });

        private object FindResource(string key)
        {
            // Page resources override application ones with the same key; a key missing from both
            // fails at the application lookup.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
