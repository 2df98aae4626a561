/*
 * Builds a page whose list shows each driver row through a template made in code, not in XAML. The
 * constructor loads the compiled XAML and then replaces the list's item template with one from the
 * static factory. Each row binds to the item's Name, Score, NameRank and Comment, so the bound
 * items must expose those properties.
 */
using BriviRel.Core.ViewModels.Kpi;
using BriviRel.Entities;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views {
    [XamlCompilation( XamlCompilationOptions.Compile )]
    public partial class KpiDriverChartPage : ContentPage {
        public KpiDriverChartPage() {
            InitializeComponent();
            // listView is only assigned by InitializeComponent, so this line must follow that call
            // or it would hit a null reference.
            listView.ItemTemplate = CreateDriverItemTemplate();
        }

        private static DataTemplate CreateDriverItemTemplate() {
            // The lambda runs once for each cell the list creates, so every row gets its own
            // controls and no row shares them.
            return new DataTemplate(() => {
                // The colour is read from application resources each time a cell is built, so a
                // missing "PrimaryColor" key fails when the first row is built, not when the page
                // is built.
                Label nameLabel = new Label {
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = (Color)Application.Current.Resources["PrimaryColor"],
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(nameLabel, 0);
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));

                Label scoreLabel = new Label {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(scoreLabel, 1);
                scoreLabel.SetBinding(Label.TextProperty, new Binding("Score"));

                Label rankLabel = new Label {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(rankLabel, 2);
                rankLabel.SetBinding(Label.TextProperty, new Binding("NameRank"));

                // The name takes the width left over after the two fixed 70-unit columns; in a row
                // 360 wide, the padding of 10 on each side leaves 340, and the name gets 200 minus
                // the grid's column spacing.
                Grid grid = new Grid {
                    ColumnDefinitions = new ColumnDefinitionCollection {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = 70 },
                        new ColumnDefinition { Width = 70 }
                    }
                };
                grid.Children.Add(nameLabel);
                grid.Children.Add(scoreLabel);
                grid.Children.Add(rankLabel);

                Label descriptionLabel = new Label {
                    FontSize = 12,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center
                };
                // The item's Comment drives visibility through the "NullOrEmptyToBoolConverter"
                // resource, so the description line can show or hide per item without a separate
                // flag.
                descriptionLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Comment", converter: (IValueConverter)Application.Current.Resources["NullOrEmptyToBoolConverter"]));
                descriptionLabel.SetBinding(Label.TextProperty, new Binding("Comment"));

                // The score, rank and name grid sits above the description, and both share the
                // white, padded background.
                StackLayout root = new StackLayout {
                    Padding = 10,
                    BackgroundColor = Color.White
                };
                root.Children.Add(grid);
                root.Children.Add(descriptionLabel);

                return root;
            });
        }
    }
}
