/*
 * Builds the data grid cell template that stacks a row's start and end times, each formatted as
 * hours and minutes. Tapping the cell runs the page view model's DetailVehicleCommand with the
 * row's OrderNumber. Font size comes from page resources, falling back to application resources.
 */
using Newtonsoft.Json;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class ActivityDetailsReportPage : ContentPage
    {
        /// <summary>
        /// The colon is escaped so the format treats it as a literal separator rather than a format
        /// specifier.
        /// </summary>
        private const string TimeFormat = "{0:hh\\:mm}";

        private DataTemplate CreateTimeRangeCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var cell = new StackLayout
                {
                    Spacing = 1
                };

                var tap = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                // Setting source to the page binds the command to the page's BindingContext, while
                // the parameter binds to the row item.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DetailVehicleCommand", source: this));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("OrderNumber"));
                cell.GestureRecognizers.Add(tap);

                // End and Start vertical alignment pull the two times toward the cell's middle.
                cell.Children.Add(CreateTimeLabel("StartTimes", TextAlignment.End));
                cell.Children.Add(CreateTimeLabel("EndTimes", TextAlignment.Start));

                return cell;
            });
        }

        private Label CreateTimeLabel(string path, TextAlignment verticalAlignment)
        {
            // The cast requires the FontSize10 resource to be a double.
            var label = new Label
            {
                FontSize = (double)FindStaticResource("FontSize10"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = verticalAlignment
            };
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: TimeFormat));
            label.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
            return label;
        }

        private object FindStaticResource(string key)
        {
            // Page resources are checked first and win over an application-level entry with the
            // same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
