/*
 * Builds in code the item template for the page's user ranking list and assigns it to the list
 * view named listViewUser. Each row is a rounded PancakeView whose background comes from the row
 * item, holding a five-column grid of labels bound to the item's STT, DriverName, AverageScore and
 * AverageRank. The last column is a translated, underlined "view" label that can be tapped. Its
 * tap runs NavigateRankUserCommand, taken from the list view's own binding context, with the
 * tapped row item as the parameter.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.Models;
using BriviRel.Core.ViewModels;
using BriviRel.Entities;
using FFImageLoading;
using Newtonsoft.Json;
using Prism;
using Prism.Ioc;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Syncfusion.Data.Extensions;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RankNotDriverPage : ContentPage
    {
        public RankNotDriverPage()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because that call assigns the listViewUser
            // field; the template also uses that field later as a binding source.
            listViewUser.ItemTemplate = CreateUserRankTemplate();
        }

        private DataTemplate CreateUserRankTemplate()
        {
            // The factory runs once for each row the list view creates, so every row gets its own
            // controls, bindings and tap recognizer.
            return new DataTemplate(() =>
            {
                var container = new PancakeView
                {
                    Padding = new Thickness(10),
                    CornerRadius = new CornerRadius(5),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetColumn(container, 0);
                // Row background follows the item's BackgroundYourDriver value, so individual rows
                // can be highlighted.
                container.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackgroundYourDriver"));

                var grid = new Grid();
                // Star widths are relative shares of a total of 1.1: the order column gets about
                // 9% of the row, the name about 36%, and each of the last three about 18%.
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
                orderLabel.SetBinding(Label.TextProperty, new Binding("STT"));
                grid.Children.Add(orderLabel);

                var nameStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                // The horizontal stack holds only the name label and sits in the wide second
                // column.
                Grid.SetColumn(nameStack, 1);
                var nameLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center
                };
                nameLabel.SetBinding(Label.TextProperty, new Binding("DriverName"));
                nameStack.Children.Add(nameLabel);
                grid.Children.Add(nameStack);

                var scoreLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(scoreLabel, 2);
                scoreLabel.SetBinding(Label.TextProperty, new Binding("AverageScore"));
                grid.Children.Add(scoreLabel);

                var rankLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(rankLabel, 3);
                rankLabel.SetBinding(Label.TextProperty, new Binding("AverageRank"));
                grid.Children.Add(rankLabel);

                // The caption is resolved once, when the row is built, by calling ProvideValue on
                // the translation extension with a null service provider; it is stored as a plain
                // string, so rows already built keep their text.
                var viewLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "View_lb" }).ProvideValue(null),
                    TextDecorations = TextDecorations.Underline,
                    VerticalOptions = LayoutOptions.Center
                };
                // When IsVisibleViewButton is false the label is hidden, which also removes the
                // tap target for that row.
                viewLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleViewButton"));
                Grid.SetColumn(viewLabel, 4);

                var tapGesture = new TapGestureRecognizer();
                // The source is the list view rather than the row, because the row's binding
                // context is the item and the command lives on the list view's binding context.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.NavigateRankUserCommand", source: listViewUser));
                // The "." path passes the whole row item to the command.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                viewLabel.GestureRecognizers.Add(tapGesture);
                grid.Children.Add(viewLabel);

                // The grid goes inside the container so the rounded background spans all five
                // columns.
                container.Content = grid;
                return container;
            });
        }
    }
}
