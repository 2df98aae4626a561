/*
 * Builds, in code, the row template for a ranking list: a three-column grid with a name, a score
 * and a rank badge, then a comment line and a thin separator, stacked vertically. The template
 * factory runs once per item, so each row gets its own controls bound to the item's Name, Score,
 * NameRank and Comment properties. Named resources such as the primary color and the rank color
 * converter are found through the view's own dictionary first, then the application's.
 */
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class KpiDriverDaySafeTab : ContentView
    {
        /// <summary>
        /// Returns a template rather than a view, so the list can call the lambda once for each
        /// item; every control created inside belongs to that one row.
        /// </summary>
        private DataTemplate CreateRankItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // Resources are looked up each time a row is built, not once when the template is
                // created.
                var nameLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = (Color)FindResource("PrimaryColor")
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");
                Grid.SetColumn(nameLabel, 0);

                var scoreLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                scoreLabel.SetBinding(Label.TextProperty, "Score");
                Grid.SetColumn(scoreLabel, 1);

                var rankLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // The label and the frame's background both bind to NameRank, and the converter
                // turns that same value into the badge color.
                rankLabel.SetBinding(Label.TextProperty, "NameRank");

                var rankFrame = new Frame
                {
                    Margin = new Thickness(0, -10),
                    Padding = new Thickness(0),
                    HasShadow = false,
                    Content = rankLabel
                };
                rankFrame.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding("NameRank", converter: (IValueConverter)FindResource("KpiDriverRankColorConverter")));
                Grid.SetColumn(rankFrame, 2);

                // Star widths are proportional, so in a row 300 units wide the name gets 120 and
                // the score and rank get 90 each.
                var rowGrid = new Grid
                {
                    ColumnSpacing = 0,
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = new GridLength(.4, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(.3, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(.3, GridUnitType.Star) }
                    }
                };
                // Columns were set above with Grid.SetColumn, and all three children share the
                // single implicit row.
                rowGrid.Children.Add(nameLabel);
                rowGrid.Children.Add(scoreLabel);
                rowGrid.Children.Add(rankFrame);

                var commentLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                commentLabel.SetBinding(Label.TextProperty, "Comment");

                // The separator's look comes only from the SlimLine style class.
                var line = new BoxView
                {
                    StyleClass = new List<string> { "SlimLine" }
                };

                var layout = new StackLayout
                {
                    Spacing = 10
                };
                layout.Children.Add(rowGrid);
                layout.Children.Add(commentLabel);
                layout.Children.Add(line);
                return layout;
            });
        }

        /// <summary>
        /// A key in the view's own resources overrides one with the same key at application level,
        /// and null is returned when neither dictionary has it.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
