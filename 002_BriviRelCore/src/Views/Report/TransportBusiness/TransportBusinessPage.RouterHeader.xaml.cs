/*
 * Builds the grid header template for the router column, with a centred translated label inside a
 * stack layout that reacts to a single tap by running the page view model's route command.
 */
using BriviRel.Core.Helpers;
using Xamarin.Forms;

namespace BriviRel.Core.Views.Report.TransportBusiness {
    public partial class TransportBusinessPage : global::Xamarin.Forms.ContentPage {
        private DataTemplate CreateRouterHeaderTemplate() {
            // The factory runs once per templated cell, so each cell gets its own label,
            // recognizer and layout.
            return new DataTemplate(() => {
                var label = new Label {
                    FontSize = (double)FindResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = new TranslateResourceExtension { Text = "ReportBusiness_Header_Router" }.ProvideValue(null),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // A dynamic resource lets the text colour follow later changes to
                // "colorDataColumn".
                label.SetDynamicResource(Label.TextColorProperty, "colorDataColumn");

                var tap = new TapGestureRecognizer {
                    NumberOfTapsRequired = 1
                };
                // The command comes from dataGrid's BindingContext, not from the cell's own
                // context.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PushToViewRouteCommand", source: dataGrid));
                // This binding has no source, so RowNumber is read from the cell's own
                // BindingContext.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("RowNumber"));

                var layout = new StackLayout {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                layout.GestureRecognizers.Add(tap);
                layout.Children.Add(label);
                return layout;
            });
        }

    }
}
