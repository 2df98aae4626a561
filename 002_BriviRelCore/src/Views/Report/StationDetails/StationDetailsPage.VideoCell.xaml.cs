/*
 * Builds the grid cell template for rows with a video camera. The cell is a centered stack holding
 * one localized label. A tap runs the page-level command with the row's number.
 */
using BriviRel.Core.Helpers;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views.Report.StationDetails
{
    public partial class StationDetailsPage : ContentPage
    {
        private DataTemplate CreateVideoCamCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var container = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // Bound to the row item's IsVideoCam, so the cell shows only where that value is
                // true.
                container.SetBinding(VisualElement.IsVisibleProperty, "IsVideoCam");

                var tapGesture = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                // The source is the grid, so the command resolves on the grid's BindingContext
                // rather than on the row item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.PushToViewVidioCommand", source: dataGrid));
                // Passes the row's RowNumber so the command knows which row was tapped.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, "RowNumber");
                container.GestureRecognizers.Add(tapGesture);

                var label = new Label
                {
                    FontSize = (double)Application.Current.Resources["FontSize10"],
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = new TranslateResourceExtension { Text = "ReportStation_Item_View" }.ProvideValue(null),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // A dynamic resource, so the text color follows later changes to colorDataColumn.
                label.SetDynamicResource(Label.TextColorProperty, "colorDataColumn");

                container.Children.Add(label);
                return container;
            });
        }
    }
}
