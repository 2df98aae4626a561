/*
 * Builds, in code rather than XAML, the item view for a question entry on the support detail page.
 * The returned DataTemplate creates a two-row grid each time it is inflated. The top row is a
 * header with a round order badge, the question text and a bound list of option views. The bottom
 * row is a highlighted guide panel, shown only when the item's IsShowGuides is true. All content
 * comes from bindings to the item's OrderNo, Questions, OptionsDes, Guides and IsShowGuides
 * properties, and option rows are produced by CreateOptionItemView. Colors are read from
 * application resources, so WhiteColor and PrimaryColor must be present as Color values or
 * building an item fails.
 */
using System.Collections.Generic;
using BriviRel.Core;
using BriviRel.Core.Models;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class SupportDetailPage : ContentPage
    {
        private DataTemplate CreateQuestionTemplate()
        {
            // The factory lambda runs once per inflated item, so each item gets its own fresh
            // element tree and no element is shared between rows.
            return new DataTemplate(() =>
            {
                var orderLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = (Color)Application.Current.Resources["WhiteColor"],
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                orderLabel.SetBinding(Label.TextProperty, "OrderNo");

                // A 20 by 20 size with corner radius 10 (half the side) turns the frame into a
                // circle around the order number, and zero padding leaves the whole circle to the
                // label.
                var orderFrame = new Frame
                {
                    Padding = new Thickness(0),
                    BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"],
                    CornerRadius = 10f,
                    HasShadow = false,
                    HeightRequest = 20,
                    WidthRequest = 20,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Content = orderLabel
                };
                // Column 0 of questionGrid is Auto-width, so the badge takes only its 20 units and
                // the star column gets the rest for the question text.
                Grid.SetColumn(orderFrame, 0);

                var questionLabel = new Label
                {
                    FontSize = 15,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                questionLabel.SetBinding(Label.TextProperty, "Questions");
                Grid.SetColumn(questionLabel, 1);

                var questionGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    ColumnSpacing = 10,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // This column index applies in headerGrid, which questionGrid is added to below,
                // not in questionGrid's own columns.
                Grid.SetColumn(questionGrid, 0);
                questionGrid.Children.Add(orderFrame);
                questionGrid.Children.Add(questionLabel);

                var optionsLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 5,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetColumn(optionsLayout, 1);
                // BindableLayout repeats the item template once for each element of OptionsDes; an
                // empty or null source leaves the stack with no children.
                optionsLayout.SetBinding(BindableLayout.ItemsSourceProperty, "OptionsDes");
                BindableLayout.SetItemTemplate(optionsLayout, new DataTemplate(CreateOptionItemView));

                // Star weights .8 and .2 split the width four to one; for example, 300 units of
                // width gives 240 to the question and 60 to the options.
                var headerGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(.8, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(.2, GridUnitType.Star) }
                    },
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(headerGrid, 0);
                headerGrid.Children.Add(questionGrid);
                headerGrid.Children.Add(optionsLayout);

                var guideTitleLabel = new Label
                {
                    FontSize = 15,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    StyleClass = new List<string> { "BoldText" },
                    Text = "Hướng dẫn xử lý",
                    TextColor = (Color)Application.Current.Resources["PrimaryColor"],
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                // With TextType.Html, the bound Guides string is rendered as HTML markup instead
                // of being shown as raw text.
                var guideLabel = new Label
                {
                    FontSize = 15,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextType = TextType.Html,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                guideLabel.SetBinding(Label.TextProperty, "Guides");

                var guideLayout = new StackLayout
                {
                    Spacing = 0
                };
                guideLayout.Children.Add(guideTitleLabel);
                guideLayout.Children.Add(guideLabel);

                var guideFrame = new Frame
                {
                    Margin = new Thickness(10, 0),
                    Padding = new Thickness(10),
                    BackgroundColor = Color.FromHex("#FBEEAC"),
                    CornerRadius = 10f,
                    HasShadow = false,
                    Content = guideLayout
                };
                // Row 1 is the star row, so the guide panel takes whatever height remains after
                // the Auto-sized header row.
                Grid.SetRow(guideFrame, 1);
                // Visibility is bound per item, so each entry decides on its own whether its guide
                // panel appears.
                guideFrame.SetBinding(VisualElement.IsVisibleProperty, "IsShowGuides");

                var rootGrid = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Star }
                    },
                    RowSpacing = 5
                };
                rootGrid.Children.Add(headerGrid);
                rootGrid.Children.Add(guideFrame);

                // rootGrid is the single view returned for each item, holding the header in row 0
                // and the guide panel in row 1.
                return rootGrid;
            });
        }
    }
}
