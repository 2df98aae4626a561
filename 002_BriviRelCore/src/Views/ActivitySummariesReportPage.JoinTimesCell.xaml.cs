/*
 * Builds a cell template that stacks a row's join start and end times as two centered labels, and
 * passes the row's order number to the page's detail command when tapped. The label font size is
 * read from page resources, falling back to application resources.
 */
using Microsoft.AppCenter.Analytics;
using Syncfusion.SfDataGrid.XForms;
using System.Timers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class ActivitySummariesReportPage : ContentPage
    {
        private DataTemplate CreateJoinTimesTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout { Spacing = 1 };

                var tap = new TapGestureRecognizer();
                // The page itself is the binding source, so the command comes from the page's view
                // model rather than the row's binding context.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DetailVehicleCommand", source: this));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("OrderNumber"));
                tap.NumberOfTapsRequired = 1;
                layout.GestureRecognizers.Add(tap);

                // The first label sits its text at the bottom and the second at the top, so both
                // times meet at the cell's middle.
                layout.Children.Add(CreateTimeLabel("JoinStartTimes", TextAlignment.End));
                layout.Children.Add(CreateTimeLabel("JoinEndTimes", TextAlignment.Start));

                return layout;
            });
        }

        private Label CreateTimeLabel(string path, TextAlignment verticalAlignment)
        {
            var label = new Label
            {
                FontSize = (double)GetStaticResource("FontSize10"),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            label.SetBinding(Label.TextProperty, new Binding(path));
            label.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
            label.VerticalOptions = LayoutOptions.FillAndExpand;
            label.HorizontalTextAlignment = TextAlignment.Center;
            label.VerticalTextAlignment = verticalAlignment;
            return label;
        }

        private object GetStaticResource(string key)
        {
            // Page resources come first; if neither dictionary has the key, the application
            // indexer throws.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
