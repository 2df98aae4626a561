/*
 * Builds the row layout for a point list in code: a four-column grid with a date, a score, a rank
 * name and a tappable search icon, each bound to the row's own item. Colours and the date
 * converter come from FindStaticResource. Tapping the icon runs a command taken from root's
 * binding context and passes it the row item.
 */
using BriviRel.Core.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class KpiDriverMonthPointMeTab : ContentView
    {
        /// <summary>
        /// Looks in root's resources first, then this view's, then the application's, so the same
        /// key in root takes priority over the others.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (root != null && root.Resources != null && root.Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            // Reuses the out variable declared by the first TryGetValue.
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        private View CreatePointMeRowTemplate()
        {
            var grid = new Grid
            {
                ColumnSpacing = 0
            };
            // Star weights .4/.2/.2/.2 split the width proportionally: a 400-unit row gives the
            // date 160 and each other column 80.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.4, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.2, GridUnitType.Star) });

            var dateLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = (Color)FindStaticResource("PrimaryColor"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(dateLabel, 0);
            // The raw Date goes through the DateConverter resource before it is shown as text.
            dateLabel.SetBinding(Label.TextProperty, new Binding("Date", converter: (IValueConverter)FindStaticResource("DateConverter")));
            grid.Children.Add(dateLabel);

            var scoreLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(scoreLabel, 1);
            scoreLabel.SetBinding(Label.TextProperty, new Binding("RankScore"));
            grid.Children.Add(scoreLabel);

            var rankLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(rankLabel, 2);
            rankLabel.SetBinding(Label.TextProperty, new Binding("SummaryRankName"));
            grid.Children.Add(rankLabel);

            var detailIcon = new IconView
            {
                Foreground = (Color)FindStaticResource("TextPrimaryColor"),
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 15
            };
            Grid.SetColumn(detailIcon, 3);
            // The string names the icon and is set through the bindable property.
            detailIcon.SetValue(IconView.SourceProperty, "ic_search");

            var tapGesture = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            // The source is root, not the row, so the command is read from root's binding context
            // while the row's own context stays the item.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PushDetailPointMeCommand", source: root));
            // "." binds the whole row item as the command parameter.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            // Only the icon takes the tap, not the whole row.
            detailIcon.GestureRecognizers.Add(tapGesture);
            grid.Children.Add(detailIcon);

            return grid;
        }
    }
}
