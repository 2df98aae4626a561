/*
 * Builds in code the visual tree for one row of the alert-setting list and returns a new
 * StackLayout on each call. The row holds a grid with a bell icon, a horizontal list of receive
 * times or a warning when there are none, the alert type names, the vehicle codes and a delete
 * icon, followed by a gray separator line. The nested time-badge template gets a chain of parent
 * elements made from this row's elements plus the inherited parentValues. StaticResource searches
 * parentValues and then the application resources to resolve keys. The delete command is bound
 * through the element found by name on root.
 */
using System;
using System.Collections.Generic;
using BriviRel.Core.Helpers;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class AlertSettingListingPage : ContentPage
    {
        private sealed partial class AlertSettingRowTemplate
        {
            internal object LoadDataTemplate()
            {
                var layout = new StackLayout { Spacing = 0d };
                // Gives the row root its own name scope, so names registered inside a row are kept
                // in that row's scope.
                Xamarin.Forms.Internals.NameScope.SetNameScope(layout, new Xamarin.Forms.Internals.NameScope());

                // The columns are icon, flexible content, icon. Row 0 has a fixed 39-unit height
                // shared by both icons and the time list, while rows 1 and 2 size to their labels.
                var grid = new Grid
                {
                    Padding = new Thickness(0d),
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                    ColumnSpacing = 10d,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(39d) },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    RowSpacing = 5d
                };

                var bellImage = new FFImageLoading.Forms.CachedImage
                {
                    HeightRequest = 24d,
                    Source = ImageSource.FromFile("ic_bell.png"),
                    WidthRequest = 24d
                };
                var bellInner = new StackLayout { Children = { bellImage } };
                // The outer stack centers the bell in its cell, and the inner stack wraps the
                // image.
                var bellHolder = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Children = { bellInner }
                };
                Grid.SetRow(bellHolder, 0);
                Grid.SetColumn(bellHolder, 0);
                grid.Children.Add(bellHolder);

                // Shows the receive times as horizontally scrolling badges, with height fitted to
                // the content and several badges selectable at once.
                var timeListView = new Syncfusion.ListView.XForms.SfListView
                {
                    AutoFitMode = Syncfusion.ListView.XForms.AutoFitMode.Height,
                    ItemSize = 60d,
                    ItemSpacing = new Thickness(5d),
                    Orientation = Syncfusion.ListView.XForms.Orientation.Horizontal,
                    SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple
                };
                timeListView.SetBinding(Syncfusion.ListView.XForms.SfListView.ItemsSourceProperty, new Binding("ListReceiveTimes"));

                var timeListGrid = new Grid { Children = { timeListView } };
                // The -5 left padding shifts the list 5 units left, which offsets the left part of
                // the 5-unit ItemSpacing on the first badge.
                var timeListContainer = new ContentView
                {
                    Padding = new Thickness(-5d, 0d, 0d, 0d),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Content = timeListGrid
                };
                Grid.SetRow(timeListContainer, 0);
                Grid.SetColumn(timeListContainer, 1);
                // Shown only when HasDataConverter reports data. noTimeLabel sits in the same cell
                // with IsEmptyDataConverter, so the two bindings decide between the list and the
                // warning.
                timeListContainer.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("ListReceiveTimes", converter: (IValueConverter)StaticResource("HasDataConverter")));

                var timeTemplate = new DataTemplate();
                // Builds the parent chain innermost first: the template, the list view, its grid
                // and container, the row grid, the row layout, and then the inherited
                // parentValues. Order matters because a lookup that walks the array from index 0
                // returns the first match. For example, 3 inherited parents give an array of 9,
                // copied into slots 6 to 8.
                var templateParents = new object[parentValues.Length + 6];
                templateParents[0] = timeTemplate;
                templateParents[1] = timeListView;
                templateParents[2] = timeListGrid;
                templateParents[3] = timeListContainer;
                templateParents[4] = grid;
                templateParents[5] = layout;
                Array.Copy(parentValues, 0, templateParents, 6, parentValues.Length);
                // The badge loader shares the same root, so name lookups inside badges resolve
                // against the same element as this row.
                var timeTemplateLoader = new HourBadgeTemplate { parentValues = templateParents, root = root };
                ((Xamarin.Forms.Internals.IDataTemplate)timeTemplate).LoadTemplate = timeTemplateLoader.LoadDataTemplate;
                timeListView.ItemTemplate = timeTemplate;
                grid.Children.Add(timeListContainer);

                var noTimeLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontFamily = (string)StaticResource("myFontLatoBold"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Text = (string)((Xamarin.Forms.Xaml.IMarkupExtension)new TranslateResourceExtension { Text = "AlertListing_Message_NoTimeSet" }).ProvideValue(null),
                    TextColor = (Color)StaticResource("DangerousColor"),
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(noTimeLabel, 0);
                Grid.SetColumn(noTimeLabel, 1);
                noTimeLabel.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("ListReceiveTimes", converter: (IValueConverter)StaticResource("IsEmptyDataConverter")));
                grid.Children.Add(noTimeLabel);

                var alertTypeLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 2,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                Grid.SetRow(alertTypeLabel, 1);
                Grid.SetColumn(alertTypeLabel, 1);
                alertTypeLabel.SetBinding(Label.TextProperty, new Binding("AlertTypeNames"));
                // A dynamic resource, so the color follows later changes to PrimaryColor. The
                // StaticResource values, by contrast, are read once.
                alertTypeLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
                grid.Children.Add(alertTypeLabel);

                var vehicleLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 2,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                Grid.SetRow(vehicleLabel, 2);
                Grid.SetColumn(vehicleLabel, 1);
                vehicleLabel.SetBinding(Label.TextProperty, new Binding("PrivateCodeIds"));
                grid.Children.Add(vehicleLabel);

                var deleteTap = new TapGestureRecognizer();
                // The row's own BindingContext is the list item, so the command is taken from the
                // BindingContext of the element named AlertSettingListing. The "." binding passes
                // the tapped row item as the parameter.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.RowTappedDeleteCommand", source: ((Element)root).FindByName<object>("AlertSettingListing")));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                var deleteImage = new FFImageLoading.Forms.CachedImage
                {
                    HeightRequest = 25d,
                    Source = ImageSource.FromFile("ic_trashcan.png"),
                    WidthRequest = 25d
                };
                var deleteInner = new StackLayout { Children = { deleteImage } };
                // The tap is attached to the inner stack around the trash image, so touches on
                // that wrapper trigger the delete command.
                deleteInner.GestureRecognizers.Add(deleteTap);
                var deleteHolder = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Children = { deleteInner }
                };
                Grid.SetRow(deleteHolder, 0);
                Grid.SetColumn(deleteHolder, 2);
                grid.Children.Add(deleteHolder);

                // The separator is added after the grid, so it draws under each row with a 5-unit
                // gap.
                layout.Children.Add(grid);

                var separator = new BoxView
                {
                    Margin = new Thickness(0d, 5d, 0d, 0d),
                    BackgroundColor = Color.Gray,
                    HeightRequest = 1d
                };
                layout.Children.Add(separator);

                return layout;
            }

            /// <summary>
            /// Walks parentValues in order and checks the Resources of VisualElement entries only,
            /// so entries such as a DataTemplate are skipped. If none has the key, it falls back to
            /// the application's resources when an Application exists.
            /// </summary>
            private object StaticResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement provider
                        && provider.Resources.TryGetValue(key, out var value))
                    {
                        return value;
                    }
                }
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                {
                    return appValue;
                }
                // A missing key throws instead of returning null, so the row build fails at the
                // first unknown resource rather than applying a default.
                throw new KeyNotFoundException($"Static resource '{key}' was not found.");
            }
        }
    }
}
