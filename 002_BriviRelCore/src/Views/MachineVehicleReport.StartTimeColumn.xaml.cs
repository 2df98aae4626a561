/*
 * Builds the cell template for a start-time column. Each cell shows the row's StartTime twice, as
 * a time above a date, using converters from resources. Tapping the cell runs the page view
 * model's DetailMachineVehicleCommand with the row's OrderNumber.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.Models;
using BriviRel.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class MachineVehicleReport : ContentPage
    {
        private DataTemplate CreateStartTimeTemplate()
        {
            // The factory runs for every cell created, so each cell gets its own layout, gesture
            // and labels.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Spacing = 1
                };

                var tapGesture = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                // The source is the page, so the command comes from the page's BindingContext
                // rather than from the row item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.DetailMachineVehicleCommand", source: this));
                // This binding has no source, so it reads OrderNumber from the row item bound to
                // the cell.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("OrderNumber"));
                layout.GestureRecognizers.Add(tapGesture);

                var timeLabel = new Label
                {
                    FontSize = (double)FindTemplateResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.End
                };
                timeLabel.SetBinding(Label.TextProperty,
                    new Binding("StartTime", converter: (IValueConverter)FindTemplateResource("TimeConverter")));
                // A dynamic resource lets the colour follow later changes to PrimaryColor.
                timeLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
                layout.Children.Add(timeLabel);

                var dateLabel = new Label
                {
                    FontSize = (double)FindTemplateResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Start
                };
                dateLabel.SetBinding(Label.TextProperty,
                    new Binding("StartTime", converter: (IValueConverter)FindTemplateResource("DateConverter")));
                dateLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
                layout.Children.Add(dateLabel);

                return layout;
            });
        }

        /// <summary>
        /// Page-level resources take precedence. Any key the page lacks is read from the
        /// application's dictionary instead.
        /// </summary>
        private object FindTemplateResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
