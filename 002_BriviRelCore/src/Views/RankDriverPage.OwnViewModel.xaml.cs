/*
 * Shows a driver ranking page whose view model is created with the page and set as its binding
 * context. Each time the page appears it runs the view model's LoadGroupCommand, passing the page
 * itself. CreateDriverItemTemplate builds, in code, a row layout: a rounded panel holding a
 * five-column grid with order, driver name, average score, average rank and a "view" label.
 * Tapping that label sends the row's item to NavigateRankUserCommand, which is looked up through
 * the list's binding context.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlFilePath("Views\\KPI\\RankDriverPage.xaml")]
    public partial class RankDriverPage : ContentPage
    {
        public RankDriverPage()
        {
            // Loads the XAML first, so named elements such as listViewUser exist before anything
            // refers to them.
            InitializeComponent();

            var vm = new RankDriverPageViewModel();
            // Bindings declared in the XAML resolve against this view model once it becomes the
            // binding context.
            BindingContext = vm;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Relies on BindingContext still being the RankDriverPageViewModel set in the
            // constructor; otherwise vm is null and the next line throws.
            var vm = BindingContext as RankDriverPageViewModel;
            // Runs on every appearance, so returning to this page loads the group data again.
            vm.LoadGroupCommand.Execute(this);
        }

        private DataTemplate CreateDriverItemTemplate()
        {
            // The factory runs once per realized row, so each row gets its own controls and
            // bindings.
            return new DataTemplate(() =>
            {
                var itemFrame = new Xamarin.Forms.PancakeView.PancakeView
                {
                    Padding = new Thickness(10),
                    CornerRadius = new CornerRadius(5),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetColumn(itemFrame, 0);
                // Binding paths in this template resolve against the row's item, so each row can
                // take its own background colour.
                itemFrame.SetBinding(VisualElement.BackgroundColorProperty, "BackgroundYourDriver");

                var grid = new Grid();
                // Star weights .1, .4, .2, .2, .2 sum to 1.1, so the order column gets about 9%,
                // the name column about 36%, and each remaining column about 18%.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.4, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.2, GridUnitType.Star) });

                var orderLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(orderLabel, 0);
                orderLabel.SetBinding(Label.TextProperty, "STT");
                grid.Children.Add(orderLabel);

                var nameLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                Grid.SetColumn(nameLayout, 1);
                var nameLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center
                };
                nameLabel.SetBinding(Label.TextProperty, "DriverName");
                nameLayout.Children.Add(nameLabel);
                grid.Children.Add(nameLayout);

                var scoreLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(scoreLabel, 2);
                scoreLabel.SetBinding(Label.TextProperty, "AverageScore");
                grid.Children.Add(scoreLabel);

                var rankLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(rankLabel, 3);
                rankLabel.SetBinding(Label.TextProperty, "AverageRank");
                grid.Children.Add(rankLabel);

                var viewLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextDecorations = TextDecorations.Underline,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(viewLabel, 4);
                // Visibility is decided per row, so the link can be hidden for some drivers.
                viewLabel.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleViewButton");
                // Resolves the translated text once per row by calling the markup extension
                // directly with no service provider.
                viewLabel.Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "View_lb" }).ProvideValue(null);

                var tapGesture = new TapGestureRecognizer();
                // The row's own binding context is its item, so the command is found through
                // listViewUser's BindingContext instead.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.NavigateRankUserCommand", source: listViewUser));
                // "." passes the whole row item as the command parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                viewLabel.GestureRecognizers.Add(tapGesture);
                grid.Children.Add(viewLabel);

                // The grid becomes the panel's content, and the panel is the root view of the row.
                itemFrame.Content = grid;
                return itemFrame;
            });
        }
    }
}
