/*
 * Builds, in code, the row view for one service type in the maintenance selection list: a
 * status-colored bar, the service name and a checked box, followed by a thin divider. Tapping
 * anywhere on the row sends the row's bound item to a command on the page's view model. Styling
 * values are looked up in the page's resources first, then in the application's.
 */
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class MaintenanceSelectPage : ContentPage
    {

        /// <summary>
        /// Checks the page's own dictionary first. The application lookup uses the indexer, so a
        /// key found in neither dictionary throws instead of returning null.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        private View CreateServiceTypeItem()
        {
            var tapGesture = new TapGestureRecognizer();
            // The source is the page, so the command is resolved from the page's view model and
            // not from the row item that forms the row's BindingContext.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.UnCheckedMaintenanceServiceTypeCommand", source: this));
            // "." passes the whole row item as the command parameter.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

            var statusBar = new StackLayout
            {
                Margin = new Thickness(0, -3),
                WidthRequest = 20d
            };
            // A converter turns MaintenanceStatus into the bar's background color.
            statusBar.SetBinding(VisualElement.BackgroundColorProperty, new Binding("MaintenanceStatus", converter: (IValueConverter)GetStaticResource("BackgroundColorStatusTypeConverter")));

            var serviceNameLabel = new Label
            {
                Margin = new Thickness(0, -3),
                FontSize = (double)GetStaticResource("FontSize13"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center
            };
            serviceNameLabel.SetBinding(Label.TextProperty, new Binding("ServiceName"));

            // The box starts checked and has no binding. InputTransparent lets taps pass through
            // to the row's gesture.
            var checkBox = new SfCheckBox
            {
                InputTransparent = true,
                IsChecked = true
            };
            checkBox.SetDynamicResource(ToggleButton.CheckedColorProperty, "PrimaryColor");

            var checkBoxContainer = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            checkBoxContainer.Children.Add(checkBox);

            var rowLayout = new StackLayout
            {
                Padding = new Thickness(0, 3),
                Orientation = StackOrientation.Horizontal,
                Spacing = 10d
            };
            rowLayout.Children.Add(statusBar);
            rowLayout.Children.Add(serviceNameLabel);
            rowLayout.Children.Add(checkBoxContainer);

            var itemLayout = new StackLayout
            {
                Spacing = 0d
            };
            // The gesture sits on the outer layout, so the divider area also triggers it.
            itemLayout.GestureRecognizers.Add(tapGesture);
            itemLayout.Children.Add(rowLayout);
            itemLayout.Children.Add(new BoxView
            {
                StyleClass = new[] { "SlimLine" }
            });
            return itemLayout;
        }
    }
}
