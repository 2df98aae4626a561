/*
 * Builds, in code, the template view for one ranking row: a three-column grid with name, score and
 * a colored rank badge, then a comment line and a thin separator. Each label binds to a property
 * of whatever object becomes its binding context. The color and the rank converter come from
 * resources found by a local-then-application lookup.
 */
namespace BriviRel.Core.Views
{
    using System.Collections.Generic;
    using BriviRel.Core.ViewModels;
    using Xamarin.Forms;

    public partial class KpiDriverDaySaveTab : ContentView
    {
        private View CreateRankItemView()
        {
            var itemLayout = new StackLayout { Spacing = 10 };

            var rowGrid = new Grid { ColumnSpacing = 0 };
            // The star widths split the row proportionally, giving the name 40 percent of the
            // width and the score and rank 30 percent each.
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.4, GridUnitType.Star) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.3, GridUnitType.Star) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.3, GridUnitType.Star) });

            var nameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(nameLabel, 0);
            nameLabel.SetBinding(Label.TextProperty, "Name");
            // If PrimaryColor is missing or isn't a Color, the label keeps its default text color.
            if (FindResource("PrimaryColor") is Color primaryColor)
            {
                nameLabel.TextColor = primaryColor;
            }
            rowGrid.Children.Add(nameLabel);

            var scoreLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(scoreLabel, 1);
            scoreLabel.SetBinding(Label.TextProperty, "Score");
            rowGrid.Children.Add(scoreLabel);

            var rankFrame = new Frame
            {
                Margin = new Thickness(0, -10),
                Padding = new Thickness(0),
                HasShadow = false
            };
            Grid.SetColumn(rankFrame, 2);
            // The badge color is derived from NameRank by KpiDriverRankColorConverter. If that
            // resource is absent, the as cast yields null and the binding gets no converter.
            rankFrame.SetBinding(VisualElement.BackgroundColorProperty,
                new Binding("NameRank", converter: FindResource("KpiDriverRankColorConverter") as IValueConverter));

            var rankLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            rankLabel.SetBinding(Label.TextProperty, "NameRank");
            rankFrame.Content = rankLabel;
            rowGrid.Children.Add(rankFrame);

            itemLayout.Children.Add(rowGrid);

            var commentLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            commentLabel.SetBinding(Label.TextProperty, "Comment");
            itemLayout.Children.Add(commentLabel);

            var separator = new BoxView
            {
                StyleClass = new List<string> { "SlimLine" }
            };
            itemLayout.Children.Add(separator);

            return itemLayout;
        }

        /// <summary>
        /// Checks this view's own dictionary first, so a local entry overrides an application-wide
        /// one with the same key. It returns null when neither holds the key, so callers test the
        /// result's type before using it.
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
