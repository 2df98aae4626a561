/*
 * Builds the data template for a report table's chart column, where each cell shows a chart icon
 * in a tappable stack and a tap runs PushToChartCommand with the row's OrderNumber.
 */
using BriviRel.Core.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class ReportTableTemperature : ContentPage
    {
        private DataTemplate CreateChartCellTemplate()
        {
            // The factory runs for every cell the template creates, so each row gets its own views
            // and gesture.
            return new DataTemplate(() =>
            {
                var chartIcon = new IconView
                {
                    HeightRequest = 20.0,
                    WidthRequest = 20.0,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // A dynamic resource follows later changes to the BlackColor resource.
                chartIcon.SetDynamicResource(IconView.ForegroundProperty, "BlackColor");
                chartIcon.SetValue(IconView.SourceProperty, "ic_chart.png");

                var chartTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The command is looked up through the BindingContext of the element named "this",
                // not the row item.
                chartTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.PushToChartCommand", source: FindByName("this")));
                // This binding has no source, so it reads OrderNumber from the cell's inherited
                // row item.
                chartTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "OrderNumber");

                var chartButton = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Spacing = 1.0
                };
                chartButton.GestureRecognizers.Add(chartTap);
                chartButton.Children.Add(chartIcon);

                var cell = new StackLayout();
                cell.Children.Add(chartButton);
                return cell;
            });
        }
    }
}
