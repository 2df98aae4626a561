/*
 * Builds in code the data template for one expense row: a thin separator line above a three-column
 * grid with a calendar icon, the bound expense date, and the bound total followed by a currency
 * label. Each row reads ExpenseDate and Total from its binding context. A DateConverter resource
 * must exist in the application resources whenever a row is created.
 */
using BriviRel.Service;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views.Expense
{
    public partial class ExpenceManagementPage : ContentPage
    {
        private static DataTemplate CreateExpenseItemTemplate()
        {
            // This lambda runs for each row the list creates, so every row gets its own controls
            // and bindings.
            return new DataTemplate(() =>
            {
                var grid = new Grid { VerticalOptions = LayoutOptions.StartAndExpand, Padding = new Thickness(10, 7.5, 10, 0), ColumnSpacing = 10 };
                grid.RowDefinitions.Add(new RowDefinition() { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
                // The first and last columns size to their content, and the middle date column
                // takes the remaining width.
                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });

                var icon = new Controls.IconView() { HeightRequest = 25, WidthRequest = 25, Source = "ic_date_range_black.png", VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
                // A dynamic resource makes the icon colour follow later changes to PrimaryColor.
                icon.SetDynamicResource(Controls.IconView.ForegroundProperty, "PrimaryColor");
                grid.Children.Add(icon, 0, 0);

                var dateSpan = new Span();
                // The converter is looked up each time a row is built, and the dictionary indexer
                // throws if the key is missing.
                dateSpan.SetBinding(Span.TextProperty, new Binding("ExpenseDate", converter: (IValueConverter)Application.Current.Resources["DateConverter"]));
                grid.Children.Add(new Label { FontSize = 15, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Center, LineBreakMode = LineBreakMode.TailTruncation, FormattedText = new FormattedString { Spans = { dateSpan } } }, 1, 0);

                var totalSpan = new Span();
                // N0 means group separators and no decimals in the current culture, so 1500000
                // shows as 1,500,000 under en-US.
                totalSpan.SetBinding(Span.TextProperty, new Binding("Total", stringFormat: "{0:N0}"));
                // The currency text is resolved once per row through the translate extension, with
                // no service provider, rather than bound.
                var currencySpan = new Span { Text = (string)((IMarkupExtension)new Helpers.TranslateResourceExtension { Text = "Common_Span_VND" }).ProvideValue(null) };
                grid.Children.Add(new Label { FontSize = 15, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start, LineBreakMode = LineBreakMode.TailTruncation, FormattedText = new FormattedString { Spans = { totalSpan, currencySpan } } }, 2, 0);

                // The SlimLine-styled line sits above the grid, so each row begins with a
                // separator.
                return new StackLayout { Children = { new BoxView { StyleClass = new List<string> { "SlimLine" } }, grid } };
            });
        }
    }
}
