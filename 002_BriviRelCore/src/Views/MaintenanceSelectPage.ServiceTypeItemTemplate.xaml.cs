/*
 * Builds the item template for the service-type list: each item becomes a tappable row with a
 * status-coloured bar, the service name, a check box and a divider line beneath it. A tap anywhere
 * on the row runs the page view model's CheckedMaintenanceServiceTypeCommand with the tapped item
 * as parameter. Style values are looked up through FindResource, which checks the page's resources
 * before the application's.
 */
using System.Collections.Generic;

using Syncfusion.XForms.Buttons;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class MaintenanceSelectPage : ContentPage
    {
        private DataTemplate CreateServiceTypeItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var container = new StackLayout { Spacing = 0 };

                var tap = new TapGestureRecognizer();
                // The source is the page itself, so the path reaches the page's BindingContext
                // (the view model) rather than the item's own BindingContext.
                tap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.CheckedMaintenanceServiceTypeCommand", source: this));
                // The "." path passes the whole bound item to the command.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                container.GestureRecognizers.Add(tap);

                var row = new StackLayout
                {
                    Padding = new Thickness(0, 3),
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 10
                };

                var statusBar = new StackLayout
                {
                    Margin = new Thickness(0, -3),
                    WidthRequest = 20
                };
                statusBar.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding("MaintenanceStatus", converter: (IValueConverter)FindResource("BackgroundColorStatusTypeConverter")));
                row.Children.Add(statusBar);

                var serviceName = new Label
                {
                    Margin = new Thickness(0, -3),
                    FontSize = (double)FindResource("FontSize13"),
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                serviceName.SetBinding(Label.TextProperty, new Binding("ServiceName"));
                row.Children.Add(serviceName);

                var checkBoxContainer = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center
                };

                var checkBox = new SfCheckBox
                {
                    InputTransparent = true,
                    IsChecked = false
                };
                // A dynamic resource re-applies the colour whenever "PrimaryColor" is replaced at
                // runtime.
                checkBox.SetDynamicResource(ToggleButton.CheckedColorProperty, "PrimaryColor");
                checkBoxContainer.Children.Add(checkBox);

                row.Children.Add(checkBoxContainer);
                container.Children.Add(row);

                var line = new BoxView
                {
                    StyleClass = new List<string> { "SlimLine" }
                };
                container.Children.Add(line);

                return container;
            });
        }

        private object FindResource(string key)
        {
            // Page-level entries take precedence over application-level entries with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            // Neither dictionary has the key; callers receive null.
            return null;
        }
    }
}
