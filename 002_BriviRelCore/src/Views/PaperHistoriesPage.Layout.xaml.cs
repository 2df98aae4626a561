/*
 * Builds the paper-history page's whole visual tree in code: a title bar with a close button, a
 * filter area with vehicle search, paper type and from/to date pickers, a separator, and a paged
 * list with an empty-state view and a busy indicator. Controls get data and actions only through
 * bindings to property and command names on the autowired view model, so those names must match
 * it. CreateDatePanel builds both date filters, and Translate resolves localized text keys.
 */
using System.Collections.Generic;
using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using BriviRel.Core.Helpers;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Prism.Behaviors;
using Prism.Mvvm;
using Syncfusion.ListView.XForms;
using Syncfusion.SfBusyIndicator.XForms;
using Xamarin.Forms;
using Pancake = Xamarin.Forms.PancakeView;

namespace BriviRel.Core.Views
{
    public partial class PaperHistoriesPage : ContentPage
    {
        /// <summary>
        /// Assigned in InitializeComponent; its text changes raise SearchVehicleCommand with the
        /// converted event args.
        /// </summary>
        private Entry entrySearchVehicle;
        private SfListView listView;

        public PaperHistoriesPage()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            ViewModelLocator.SetAutowireViewModel(this, true);

            var busyStyle = new Style(typeof(SfBusyIndicator));
            busyStyle.Setters.Add(new Setter { Property = SfBusyIndicator.AnimationTypeProperty, Value = AnimationTypes.Cupertino });
            busyStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
            busyStyle.Setters.Add(new Setter { Property = SfBusyIndicator.EnableAnimationProperty, Value = true });
            busyStyle.Setters.Add(new Setter { Property = SfBusyIndicator.TextColorProperty, Value = Color.Black });
            busyStyle.Setters.Add(new Setter { Property = SfBusyIndicator.ViewBoxHeightProperty, Value = 50 });
            busyStyle.Setters.Add(new Setter { Property = SfBusyIndicator.ViewBoxWidthProperty, Value = 50 });
            busyStyle.Setters.Add(new Setter { Property = SfBusyIndicator.DurationProperty, Value = 0.8f });
            Resources.Add(busyStyle);

            // Title bar
            var titleGrid = new Grid
            {
                Padding = new Thickness(0, 0, 10, 0),
                ColumnSpacing = 10,
                HeightRequest = 44,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var closeImage = new CachedImage
            {
                HeightRequest = 27,
                HorizontalOptions = LayoutOptions.Start,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("ic_close.png"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(closeImage, 0);
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "ClosePageCommand");
            closeImage.GestureRecognizers.Add(closeTap);
            titleGrid.Children.Add(closeImage);

            var titleLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                LineBreakMode = LineBreakMode.MiddleTruncation,
                Text = Translate("PaperHistory_Label_Title"),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumnSpan(titleLabel, 3);
            titleGrid.Children.Add(titleLabel);
            NavigationPage.SetTitleView(this, titleGrid);

            // Page content
            var rootGrid = new Grid { RowSpacing = 0 };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var filterGrid = new Grid
            {
                Padding = new Thickness(5),
                MinimumHeightRequest = 100,
                RowSpacing = 0
            };
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.1, GridUnitType.Star) });
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            filterGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            filterGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            // Vehicle search
            var searchPanel = new Pancake.PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = 19,
                HeightRequest = 38,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Shadow = new Pancake.DropShadow { BlurRadius = 3f, Offset = new Point(0, 0), Color = Color.Black }
            };
            searchPanel.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");

            var searchStack = new StackLayout
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 5
            };

            var searchIconPanel = new Pancake.PancakeView
            {
                CornerRadius = 20,
                WidthRequest = 40
            };
            searchIconPanel.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");
            var searchIcon = new IconView { Margin = new Thickness(13) };
            searchIcon.SetDynamicResource(IconView.ForegroundProperty, "WhiteColor");
            searchIcon.SetValue(IconView.SourceProperty, "ic_search.png");
            searchIconPanel.Content = searchIcon;
            searchStack.Children.Add(searchIconPanel);

            entrySearchVehicle = new Entry
            {
                StyleId = "entrySearchVehicle",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Placeholder = Translate("PaperHistory_Placeholder_SearchVehicle")
            };
            entrySearchVehicle.SetBinding(Entry.TextProperty, "SearchedText");
            var searchBehavior = new EventToCommandBehavior
            {
                EventArgsConverter = (IValueConverter)Application.Current.Resources["TextChangedEventArgsConverter"],
                EventName = "TextChanged"
            };
            searchBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "SearchVehicleCommand");
            entrySearchVehicle.Behaviors.Add(searchBehavior);
            entrySearchVehicle.Effects.Add(new BorderlessEffect());
            searchStack.Children.Add(entrySearchVehicle);

            searchPanel.Content = searchStack;
            filterGrid.Children.Add(searchPanel);

            // Paper type
            var paperTypePanel = new Pancake.PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = 19,
                HeightRequest = 38,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Shadow = new Pancake.DropShadow { BlurRadius = 2f, Offset = new Point(0, 0), Color = Color.Black }
            };
            Grid.SetColumn(paperTypePanel, 1);
            paperTypePanel.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            var paperTypeTap = new TapGestureRecognizer();
            paperTypeTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectPaperTypeCommand");
            paperTypePanel.GestureRecognizers.Add(paperTypeTap);

            var paperTypeStack = new StackLayout
            {
                Padding = new Thickness(10, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                InputTransparent = true,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            var paperTypeEntry = new Entry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                InputTransparent = true,
                VerticalOptions = LayoutOptions.Center
            };
            paperTypeEntry.SetBinding(Entry.TextProperty, "PaperTypeName");
            paperTypeEntry.SetDynamicResource(Entry.TextColorProperty, "TextPrimaryColor");
            paperTypeEntry.Effects.Add(new BorderlessEffect());
            paperTypeStack.Children.Add(paperTypeEntry);

            var sortIcon = new IconView
            {
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15
            };
            sortIcon.SetDynamicResource(IconView.ForegroundProperty, "BlackColor");
            sortIcon.SetValue(IconView.SourceProperty, "ic_sortdown");
            paperTypeStack.Children.Add(sortIcon);

            paperTypePanel.Content = paperTypeStack;
            filterGrid.Children.Add(paperTypePanel);

            // From date
            filterGrid.Children.Add(CreateDatePanel(1, 0, "SelectFromDateCommand", "FromDate", true));

            // To date
            filterGrid.Children.Add(CreateDatePanel(1, 1, "SelectToDateCommand", "ToDate", false));

            rootGrid.Children.Add(filterGrid);

            var separator = new BoxView { StyleClass = new List<string> { "SlimLine" } };
            Grid.SetRow(separator, 1);
            rootGrid.Children.Add(separator);

            // List
            var listGrid = new Grid
            {
                Margin = new Thickness(5, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(listGrid, 2);

            listView = new SfListView
            {
                StyleId = "listView",
                Margin = new Thickness(0),
                AutoFitMode = AutoFitMode.DynamicHeight,
                ItemSpacing = new Thickness(0),
                LoadMoreOption = LoadMoreOption.AutoOnScroll,
                SelectionBackgroundColor = Color.Transparent,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None,
                SwipeOffset = 80,
                ItemTemplate = PaperHistoryItemTemplate
            };
            listView.SetBinding(SfListView.ItemsSourceProperty, "ListPaperDisplay", BindingMode.OneWay);
            listView.SetBinding(SfListView.LoadMoreCommandProperty, "LoadMoreItemsCommand");
            listView.SetBinding(SfListView.TapCommandProperty, "SelectDriverCommand");
            listGrid.Children.Add(listView);

            var emptyStack = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 10,
                VerticalOptions = LayoutOptions.Center
            };
            emptyStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("ListPaperAfterSearch",
                converter: (IValueConverter)Application.Current.Resources["IsEmptyDataConverter"]));
            emptyStack.Children.Add(new SvgCachedImage
            {
                HeightRequest = 200,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("NoItem.svg"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 200
            });
            emptyStack.Children.Add(new Label
            {
                Text = Translate("Common_Message_NoData"),
                VerticalTextAlignment = TextAlignment.Center
            });
            listGrid.Children.Add(emptyStack);

            var busyIndicator = new SfBusyIndicator();
            busyIndicator.SetBinding(SfBusyIndicator.IsBusyProperty, "IsBusy");
            listGrid.Children.Add(busyIndicator);

            rootGrid.Children.Add(listGrid);

            Content = rootGrid;
        }

        private Pancake.PancakeView CreateDatePanel(int row, int column, string commandPath, string datePath, bool centerText)
        {
            var panel = new Pancake.PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = 19,
                HeightRequest = 38,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(panel, row);
            // Column 0 is already the Grid default, so the from-date panel (0) skips the call with
            // the same result.
            if (column != 0)
            {
                Grid.SetColumn(panel, column);
            }
            panel.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");

            // The shadow colour comes from a dynamic resource, unlike the fixed black shadows of
            // the other filter panels.
            var shadow = new Pancake.DropShadow { BlurRadius = 2f, Offset = new Point(0, 0) };
            shadow.SetDynamicResource(Pancake.DropShadow.ColorProperty, "BlackColor");
            panel.Shadow = shadow;

            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            panel.GestureRecognizers.Add(tap);

            // InputTransparent lets taps on the label or icon reach the panel's tap recognizer and
            // its command.
            var stack = new StackLayout
            {
                Padding = new Thickness(20, 0, 10, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                InputTransparent = true,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };

            var dateLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                InputTransparent = true,
                VerticalOptions = LayoutOptions.Center
            };
            dateLabel.SetBinding(Label.TextProperty, new Binding(datePath, BindingMode.OneWay,
                (IValueConverter)Application.Current.Resources["DateConverter"]));
            dateLabel.SetDynamicResource(Label.TextColorProperty, "TextPrimaryColor");
            // Only the from-date call passes true, so only that label gets centered vertical text
            // alignment.
            if (centerText)
            {
                dateLabel.VerticalTextAlignment = TextAlignment.Center;
            }
            stack.Children.Add(dateLabel);

            var calendarIcon = new IconView
            {
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15
            };
            calendarIcon.SetDynamicResource(IconView.ForegroundProperty, "PrimaryColor");
            calendarIcon.SetValue(IconView.SourceProperty, "ic_calendar");
            stack.Children.Add(calendarIcon);

            panel.Content = stack;
            return panel;
        }

        private static string Translate(string key)
        {
            // Reuses the markup extension outside XAML by calling ProvideValue directly with no
            // service provider.
            return new TranslateResourceExtension { Text = key }.ProvideValue(null);
        }
    }
}
