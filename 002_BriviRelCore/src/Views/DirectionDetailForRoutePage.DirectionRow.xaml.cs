/*
 * Builds, in code, the row layout that shows one route direction on this page. LoadDataTemplate
 * assembles a two-column grid whose left column stacks a start marker and name, a thin connecting
 * line, and an end marker and name, and whose right column shows the toll amount. All bindings are
 * relative to the item the row is bound to, reading its Start, End, Start.Name, End.Name and Tolls
 * properties. The two static helpers build the repeated icon and name pieces, and GetConverter
 * finds the converter that hides missing endpoints.
 */
namespace BriviRel.Core.Views
{
    using FFImageLoading.Forms;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    public partial class DirectionDetailForRoutePage : global::Xamarin.Forms.ContentPage {
        
        
        /// <summary>
        /// Returns the root grid as object, so each call yields a new, independent row tree.
        /// </summary>
        private object LoadDataTemplate() {
            // Star widths .8 and .2 are relative, so the route part gets 80% of the row width and
            // tolls 20%.
            var rootGrid = new Grid
            {
                Margin = new Thickness(0, 0, 0, 15),
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(.8, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(.2, GridUnitType.Star) }
                }
            };

            // The middle star row takes whatever height the auto-sized start and end rows leave
            // for the connecting line.
            var routeGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            var startLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(startLayout, 0);
            // The start row hides when HasDataConverter reports no data for Start, leaving the
            // line and end row unaffected.
            startLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("Start", converter: GetConverter("HasDataConverter")));
            startLayout.Children.Add(CreateDirectionIcon());
            startLayout.Children.Add(CreateNameLayout("Start.Name"));
            routeGrid.Children.Add(startLayout);

            var line = new BoxView
            {
                HeightRequest = 10,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                StyleClass = new System.Collections.Generic.List<string> { "SlimLine" },
                WidthRequest = 1
            };
            Grid.SetRow(line, 1);
            // The line is tied to End, not Start, so it disappears whenever there is no end to
            // connect to.
            line.SetBinding(VisualElement.IsVisibleProperty, new Binding("End", converter: GetConverter("HasDataConverter")));
            routeGrid.Children.Add(line);

            var endLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(endLayout, 2);
            endLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("End", converter: GetConverter("HasDataConverter")));
            endLayout.Children.Add(CreateDirectionIcon());
            endLayout.Children.Add(CreateNameLayout("End.Name"));
            routeGrid.Children.Add(endLayout);

            rootGrid.Children.Add(routeGrid);

            var tollsLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetColumn(tollsLayout, 1);

            var tollsInnerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            var tollsLabel = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End
            };
            // C0 formats as currency with no decimals in the current culture, e.g. 12.4 under
            // en-US shows "$12".
            tollsLabel.SetBinding(Label.TextProperty, new Binding("Tolls", stringFormat: "{0:C0}"));
            tollsInnerLayout.Children.Add(tollsLabel);
            tollsLayout.Children.Add(tollsInnerLayout);
            rootGrid.Children.Add(tollsLayout);

            return rootGrid;
        }

        /// <summary>
        /// Each call makes a new icon, so the start and end rows never share one view instance.
        /// </summary>
        private static View CreateDirectionIcon() {
            var iconLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            iconLayout.Children.Add(new CachedImage
            {
                HeightRequest = 26,
                HorizontalOptions = LayoutOptions.Center,
                Source = "ic_bot_direction.png",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 26
            });
            return iconLayout;
        }

        /// <summary>
        /// namePath is a binding path relative to the row's item, such as "Start.Name".
        /// </summary>
        private static View CreateNameLayout(string namePath) {
            var nameLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            var nameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                TextTransform = TextTransform.Uppercase
            };
            nameLabel.SetBinding(Label.TextProperty, namePath);
            nameLayout.Children.Add(nameLabel);
            return nameLayout;
        }

        /// <summary>
        /// Page-level resources win over application-level ones with the same key.
        /// </summary>
        private IValueConverter GetConverter(string key) {
            if (Resources.TryGetValue(key, out var value))
            {
                return (IValueConverter)value;
            }
            // Without a local entry, the application dictionary is read by indexer, and a value
            // that is not an IValueConverter makes the cast throw.
            return (IValueConverter)Application.Current.Resources[key];
        }
    }
}
