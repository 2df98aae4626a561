/*
 * Builds the cell template for the station details grid's route column: each row shows the same
 * translated, centered label, and tapping it sends that row's RowNumber to the grid view model's
 * PushToViewRouteCommand.
 */
#nullable disable
namespace BriviRel.Core.Views.Report.StationDetails {
    public partial class StationDetailsPage : Xamarin.Forms.ContentPage {
        private Xamarin.Forms.DataTemplate CreateRouteColumnTemplate() {
            // The factory runs once per created cell, so every cell gets its own gesture, label
            // and layout rather than sharing instances.
            return new Xamarin.Forms.DataTemplate(() => {
                var tapGesture = new Xamarin.Forms.TapGestureRecognizer {
                    NumberOfTapsRequired = 1
                };
                // The cell's BindingContext is its row item, so the command is resolved from
                // dataGrid's BindingContext instead.
                tapGesture.SetBinding(Xamarin.Forms.TapGestureRecognizer.CommandProperty, new Xamarin.Forms.Binding("BindingContext.PushToViewRouteCommand", source: dataGrid));
                // This binding has no source, so it reads RowNumber from the row item bound to the
                // cell.
                tapGesture.SetBinding(Xamarin.Forms.TapGestureRecognizer.CommandParameterProperty, new Xamarin.Forms.Binding("RowNumber"));

                var label = new Xamarin.Forms.Label {
                    FontSize = (double)Xamarin.Forms.Application.Current.Resources["FontSize10"],
                    HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                    VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                    Text = new BriviRel.Core.Helpers.TranslateResourceExtension { Text = "ReportStation_Header_Router" }.ProvideValue(null),
                    HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                    VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center
                };
                // A dynamic resource re-applies the text color whenever "colorDataColumn" is
                // replaced at runtime.
                label.SetDynamicResource(Xamarin.Forms.Label.TextColorProperty, "colorDataColumn");

                var layout = new Xamarin.Forms.StackLayout {
                    HorizontalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand,
                    VerticalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand
                };
                // The gesture is attached to the layout, so taps anywhere on it fire the command.
                layout.GestureRecognizers.Add(tapGesture);
                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
