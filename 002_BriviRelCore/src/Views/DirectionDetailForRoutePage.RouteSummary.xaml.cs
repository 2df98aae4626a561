/*
 * Builds a data template for a route summary row. A label joins fixed connector text with bold
 * spans bound to the item's Start and End values. The label sits inside nested horizontal stack
 * layouts in a one-column grid, and a thin separator styled "SlimLine" follows it. The font size
 * comes from page resources first, then from application resources.
 */
using System;
using System.Collections.Generic;
using BriviRel.Entities;
using BriviRel.Utilities;
using FFImageLoading.Forms;
using Prism.Navigation;
using Syncfusion.DataSource;
using Syncfusion.SfBusyIndicator.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class DirectionDetailForRoutePage : ContentPage
    {
        private DataTemplate CreateRouteSummaryTemplate()
        {
            // The factory lambda runs each time the template is realized, so every item gets its
            // own spans and layouts. The bindings resolve against that item's BindingContext,
            // which must expose Start and End.
            return new DataTemplate(() =>
            {
                var formattedText = new FormattedString();
                formattedText.Spans.Add(new Span { Text = "Từ " });

                var startSpan = new Span
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = GetFontSize14()
                };
                startSpan.SetBinding(Span.TextProperty, new Binding("Start"));
                formattedText.Spans.Add(startSpan);

                formattedText.Spans.Add(new Span { Text = " đến " });

                var endSpan = new Span
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = GetFontSize14()
                };
                endSpan.SetBinding(Span.TextProperty, new Binding("End"));
                formattedText.Spans.Add(endSpan);

                var routeLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    FormattedText = formattedText
                };

                var labelLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center
                };
                labelLayout.Children.Add(routeLabel);

                var rowLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                // Column 0 is the grid's only star-width column, so the row gets the full width.
                Grid.SetColumn(rowLayout, 0);
                rowLayout.Children.Add(labelLayout);

                var headerGrid = new Grid
                {
                    Margin = new Thickness(0, 0, 0, 15),
                    ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } }
                };
                headerGrid.Children.Add(rowLayout);

                var separator = new BoxView
                {
                    StyleClass = new List<string> { "SlimLine" }
                };

                var root = new StackLayout
                {
                    Spacing = 0
                };
                root.Children.Add(headerGrid);
                root.Children.Add(separator);
                return root;
            });
        }

        private double GetFontSize14()
        {
            // Page resources take priority over application resources. The cast assumes the stored
            // value is a double.
            if (Resources != null && Resources.TryGetValue("FontSize14", out var value))
            {
                return (double)value;
            }
            return (double)Application.Current.Resources["FontSize14"];
        }
    }
}
