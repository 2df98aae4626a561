/*
 * Builds a list-row view tree in code for expense items: a slim separator, a four-column grid with
 * name, formatted cost, photo button and delete tap area, then two address lines below. Row
 * controls bind to the row item's properties. The photo and delete commands bind through
 * listMenu's BindingContext and pass the row item as their parameter. Visibility of the photo
 * button and address lines goes through a converter found in page or application resources, and
 * fixed text comes from TranslateResourceExtension.
 */
using System.Collections.Generic;
using BriviRel.Core.Helpers;
using BriviRel.Core.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views.Expense
{
    public partial class ExpenseDetailsPage : ContentPage
    {
        #region -- LoadDataTemplate --
        /// <summary>
        /// Creates new views on every call, so no control is shared between rows. All relative
        /// paths resolve against whatever BindingContext the returned root receives.
        /// </summary>
        private object LoadDataTemplate()
        {
            var root = new StackLayout { Spacing = 2 };

            var separator = new BoxView { StyleClass = new List<string> { "SlimLine" } };
            root.Children.Add(separator);

            // The star widths add up to 1. On a 300-wide grid, padding (15) and three column gaps
            // of 5 (15) leave 270, split as 121.5, 94.5, 27 and 27. The 25-wide icons fit the last
            // two columns.
            var itemGrid = new Grid
            {
                Margin = new Thickness(0, 10, 0, 10),
                Padding = new Thickness(10, 0, 5, 0),
                ColumnSpacing = 5,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.45, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.35, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) }
                }
            };

            var nameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                LineBreakMode = LineBreakMode.MiddleTruncation,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            // A dynamic resource re-applies the style if the "LabelItem" resource is replaced
            // later.
            nameLabel.SetDynamicResource(VisualElement.StyleProperty, "LabelItem");
            nameLabel.SetBinding(Label.TextProperty, "Name");
            Grid.SetColumn(nameLabel, 0);
            itemGrid.Children.Add(nameLabel);

            var costLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            costLabel.SetDynamicResource(VisualElement.StyleProperty, "Text16");
            var costText = new FormattedString();
            var costSpan = new Span();
            // N0 groups digits and drops decimals, so 1234567 shows as "1,234,567" under a
            // comma-grouping culture. The translated currency span follows it with no separator
            // added here.
            costSpan.SetBinding(Span.TextProperty, new Binding("ExpenseCost", stringFormat: "{0:N0}"));
            costText.Spans.Add(costSpan);
            costText.Spans.Add(new Span { Text = Translate("Common_Span_VND") });
            costLabel.FormattedText = costText;
            Grid.SetColumn(costLabel, 1);
            itemGrid.Children.Add(costLabel);

            var photoButton = new ImageButton
            {
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Source = "ic_thumbnailupload.png",
                VerticalOptions = LayoutOptions.EndAndExpand,
                WidthRequest = 25
            };
            // Using listMenu as the source makes the path reach its BindingContext rather than the
            // row item. The "." parameter binding hands the row item itself to the command.
            photoButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.ShowPicturnCommand", source: listMenu));
            photoButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
            // The button is shown or hidden by the converter's result for the item's Photo value.
            photoButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("Photo", converter: HasDataConverter));
            Grid.SetColumn(photoButton, 2);
            itemGrid.Children.Add(photoButton);

            var deleteLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            var deleteTap = new TapGestureRecognizer();
            // The tap recognizer sits on the layout, so taps anywhere in its bounds, not only on
            // the icon, run DeleteItemCommand with the row item.
            deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteItemCommand", source: listMenu));
            deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            deleteLayout.GestureRecognizers.Add(deleteTap);

            var deleteIcon = new IconView
            {
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 25
            };
            deleteIcon.SetValue(IconView.ForegroundProperty, Color.Red);
            deleteIcon.SetValue(IconView.SourceProperty, "ic_close.png");
            deleteLayout.Children.Add(deleteIcon);
            Grid.SetColumn(deleteLayout, 3);
            itemGrid.Children.Add(deleteLayout);

            root.Children.Add(itemGrid);

            // Neither label is given a row or column, so both occupy cell 0,0. Each one's
            // visibility depends only on its own bound property.
            var addressGrid = new Grid();
            addressGrid.Children.Add(CreateAddressLabel("ExpenseCar_DetailsPage_Span_Address", "LandmarkName"));
            addressGrid.Children.Add(CreateAddressLabel("ExpenseCar_DetailsPage_Span_Address_Other", "OtherAddress"));
            root.Children.Add(addressGrid);

            return root;
        }

        /// <summary>
        /// The path drives both the value span and the visibility binding, so the translated title
        /// only appears when that property has data.
        /// </summary>
        private Label CreateAddressLabel(string titleKey, string path)
        {
            var label = new Label
            {
                Margin = new Thickness(0, 0, 0, 10),
                Padding = new Thickness(10, 0, 30, 0),
                FontSize = 12,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            label.SetBinding(VisualElement.IsVisibleProperty, new Binding(path, converter: HasDataConverter));
            label.SetDynamicResource(VisualElement.StyleProperty, "LabelItem");

            var text = new FormattedString();
            text.Spans.Add(new Span { Text = Translate(titleKey) });
            var valueSpan = new Span();
            valueSpan.SetBinding(Span.TextProperty, path);
            text.Spans.Add(valueSpan);
            label.FormattedText = text;

            return label;
        }

        /// <summary>
        /// Checks page Resources first, then falls back to the application dictionary. The lookup
        /// runs on every access. The indexer fallback throws if the key is absent there too, and
        /// the cast throws if the resource is not an IValueConverter.
        /// </summary>
        private IValueConverter HasDataConverter =>
            (IValueConverter)(Resources != null && Resources.TryGetValue("HasDataConverter", out var converter)
                ? converter
                : Application.Current.Resources["HasDataConverter"]);

        /// <summary>
        /// Calls the markup extension directly with a null service provider, so ProvideValue must
        /// not depend on services. Its result is cast to string.
        /// </summary>
        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateResourceExtension { Text = key }).ProvideValue(null);
        }
        #endregion
    }
}
