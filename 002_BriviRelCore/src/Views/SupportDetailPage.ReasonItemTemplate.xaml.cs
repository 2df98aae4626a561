/*
 * Builds in code the data template for one selectable reason row on the support detail page: a
 * horizontal row holding a checkbox and a right-aligned label. Tapping anywhere on the row runs
 * the page view model's SelectAnswerCommand with the row's item as its parameter. The checkbox
 * ignores touches and only mirrors the item's IsSelected and IsEnabled values.
 */
using System;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BriviRel.Core.ViewModels;
using Prism.Services;
using BriviRel.Entities;

namespace BriviRel.Core.Views
{
    public partial class SupportDetailPage : ContentPage
    {
        /// <summary>
        /// Looks in the page's own resources first and falls back to indexing the application
        /// dictionary directly.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        private DataTemplate CreateReasonItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var itemLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Center
                };

                var tapGesture = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                // The source is the page, so this path reaches the page's BindingContext (the view
                // model) rather than the row item, which is the context inside the template.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectAnswerCommand", source: this));
                // "." passes the bound row item itself as the command parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                itemLayout.GestureRecognizers.Add(tapGesture);

                // InputTransparent lets taps fall through to the row's gesture, so the box does
                // not toggle itself; its checked state comes from the IsSelected binding.
                var checkBox = new SfCheckBox
                {
                    CheckedColor = (Color)FindStaticResource("PrimaryColor"),
                    InputTransparent = true,
                    Scale = 0.8
                };
                // Sets the corner radius as a double, 0d, which gives square corners.
                checkBox.SetValue(SfCheckBox.CornerRadiusProperty, 0d);
                checkBox.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsSelected"));
                checkBox.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEnabled"));
                itemLayout.Children.Add(checkBox);

                var textLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                // The reason name is shown through a single span in a FormattedString bound to
                // ReasonName.
                var reasonSpan = new Span();
                reasonSpan.SetBinding(Span.TextProperty, new Binding("ReasonName"));
                var formattedText = new FormattedString();
                formattedText.Spans.Add(reasonSpan);

                var reasonLabel = new Label
                {
                    FontSize = 15,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FormattedText = formattedText
                };
                textLayout.Children.Add(reasonLabel);

                itemLayout.Children.Add(textLayout);
                // Each call of the factory builds a fresh row tree for one item.
                return itemLayout;
            });
        }
    }
}
