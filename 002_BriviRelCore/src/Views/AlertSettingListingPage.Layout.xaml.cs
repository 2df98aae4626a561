/*
 * Builds the alert-setting listing page in code: a title bar with close, company and add icons, a
 * row of three tappable filter fields plus a search button, a multi-select list, and an
 * empty-state view. InitializeComponent first registers the page's Entry style and turns on Prism
 * view-model autowiring, then assembles the layout through the helper factories below. Every
 * interactive piece binds by path to commands and properties of the autowired view model, so the
 * page itself holds no behaviour. GetStaticResource checks the page's resources before the
 * application's, so the style dictionary has to exist before any helper asks for
 * "EntryCustomStyle".
 */
using System.Collections.Generic;
using BriviRel.Core.Behaviors;
using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using BriviRel.Core.Helpers;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Prism.Mvvm;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class AlertSettingListingPage : ContentPage
    {
        private AlertSettingListingPage AlertSettingListing;
        /// <summary>
        /// Kept as a field so the page can reach the list after construction. Its item template
        /// comes from LoadItemTemplate, called each time the list needs a new item view.
        /// </summary>
        private SfListView listView;

        /// <summary>
        /// The filter grid's star widths split the free width 1 : 0.8 : 0.45 : 0.3. For example, a
        /// 285-unit row minus three 10-unit gaps leaves 255 units, which gives columns of 100, 80,
        /// 45 and 30. The list binds IsVisible to IsExistData, and the empty-state view binds to
        /// the inverse, so exactly one of them shows.
        /// </summary>
        private void InitializeComponent()
        {
            AlertSettingListing = this;
            Resources = new ResourceDictionary { { "EntryCustomStyle", CreateEntryCustomStyle() } };
            SetValue(ViewModelLocator.AutowireViewModelProperty, true);
            BackgroundColor = Color.White;
            NavigationPage.SetTitleView(this, CreateTitleView());

            var filterGrid = new Grid
            {
                ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("1*,0.8*,0.45*,0.3*"),
                ColumnSpacing = 10,
                HeightRequest = 35,
                RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("38")
            };
            filterGrid.Children.Add(CreateFilterFrame(0, "OpenFilterAlertTypeCommand", "AlertListing_Placeholder_Select_Alert", "SelectedAlertTypeName"));
            filterGrid.Children.Add(CreateFilterFrame(1, "OpenFilterVehicleCommand", "AlertListing_Placeholder_Select_Vehicle", "SelectedVehicleName"));
            filterGrid.Children.Add(CreateFilterFrame(2, "OpenFilterTimeCommand", "AlertListing_Placeholder_Select_Hour", "SelectedTimeName"));
            filterGrid.Children.Add(CreateSearchButton());

            listView = new SfListView
            {
                Margin = new Thickness(0, 10, 0, 0),
                AutoFitMode = AutoFitMode.Height,
                ItemSize = 150,
                ItemSpacing = new Thickness(5),
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                ItemTemplate = new DataTemplate(LoadItemTemplate)
            };
            listView.SetBinding(VisualElement.IsVisibleProperty, "IsExistData");
            listView.SetBinding(SfListView.ItemsSourceProperty, "ListUserAlertConfig");
            listView.SetBinding(SfListView.TapCommandProperty, "RowTappedViewCommand");

            var content = new StackLayout { Padding = new Thickness(7, 10, 7, 10) };
            content.Children.Add(filterGrid);
            content.Children.Add(listView);
            content.Children.Add(CreateNoDataView());
            Content = content;
        }

        /// <summary>
        /// Builds an Entry style whose only content is a "Disabled" visual state. The filter
        /// entries are always disabled, so this state decides how their text and placeholder look.
        /// </summary>
        private static Style CreateEntryCustomStyle()
        {
            // The theme is read only once, when the style is built. A later theme change leaves
            // these colours as they were.
            bool isDark = Application.Current?.RequestedTheme == OSAppTheme.Dark;

            var disabledState = new VisualState { Name = "Disabled" };
            // The disabled state overrides the platform's dimmed look. Dark theme uses white for
            // both text and placeholder; light theme uses black text and a gray placeholder.
            disabledState.Setters.Add(new Setter { Property = Entry.TextColorProperty, Value = isDark ? Color.White : Color.Black });
            disabledState.Setters.Add(new Setter { Property = Entry.PlaceholderColorProperty, Value = isDark ? Color.White : Color.Gray });

            var commonStates = new VisualStateGroup { Name = "CommonStates" };
            commonStates.States.Add(disabledState);

            var style = new Style(typeof(Entry));
            style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = new VisualStateGroupList { commonStates } });
            return style;
        }

        private View CreateTitleView()
        {
            // There are four columns. Close, company and add take their natural (Auto) width, and
            // the title's Star column takes whatever is left.
            var titleView = new Grid
            {
                Padding = new Thickness(0, 0, 10, 0),
                ColumnSpacing = 10,
                HeightRequest = 44,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            var closeImage = new CachedImage
            {
                HeightRequest = 25,
                WidthRequest = 25,
                HorizontalOptions = LayoutOptions.End,
                Source = ToImageSource("ic_close.png")
            };
            // The tap binds to ClosePageCommand through the page's binding context, which is the
            // autowired view model.
            closeImage.GestureRecognizers.Add(CreateTap("ClosePageCommand"));
            Grid.SetColumn(closeImage, 0);
            titleView.Children.Add(closeImage);

            var titleLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.MiddleTruncation,
                Text = Translate("AlertListing_Title"),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(titleLabel, 1);
            titleView.Children.Add(titleLabel);

            var companyIcon = new IconView
            {
                HorizontalOptions = LayoutOptions.Center,
                StyleClass = new List<string> { "TopIconView" },
                VerticalOptions = LayoutOptions.Center
            };
            // The company icon shows only when IsCompanyConverter, found through
            // GetStaticResource, turns UserInfo.CompanyType into true.
            companyIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("UserInfo.CompanyType", converter: (IValueConverter)GetStaticResource("IsCompanyConverter")));
            companyIcon.SetValue(IconView.SourceProperty, "ic_company.png");
            // The Scale animation behaviour gives tap feedback. The command itself still comes
            // from the separate gesture recognizer added below.
            var tappedBehavior = new ViewTappedBehavior();
            tappedBehavior.SetValue(ViewTappedBehavior.AnimationTypeProperty, AnimationType.Scale);
            companyIcon.Behaviors.Add(tappedBehavior);
            companyIcon.GestureRecognizers.Add(CreateTap("SelectCompanyCommand"));
            Grid.SetColumn(companyIcon, 2);
            titleView.Children.Add(companyIcon);

            var addIcon = new IconView
            {
                HeightRequest = 20,
                WidthRequest = 20,
                HorizontalOptions = LayoutOptions.End
            };
            addIcon.SetValue(IconView.ForegroundProperty, Color.White);
            addIcon.SetValue(IconView.SourceProperty, "ic_plus.png");
            addIcon.GestureRecognizers.Add(CreateTap("AddNewCommand"));
            Grid.SetColumn(addIcon, 3);
            titleView.Children.Add(addIcon);

            return titleView;
        }

        /// <summary>
        /// Makes one filter cell for the given grid column. It holds a read-only Entry that shows
        /// the bound selection name or a translated placeholder, with a drop-down arrow beside it.
        /// Tapping anywhere on the frame runs the command at commandPath.
        /// </summary>
        private Frame CreateFilterFrame(int column, string commandPath, string placeholderKey, string textPath)
        {
            var frame = new Frame
            {
                Padding = new Thickness(5, 1, 5, 0),
                CornerRadius = 5,
                HasShadow = false,
                HeightRequest = 38,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(frame, 0);
            Grid.SetColumn(frame, column);
            frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            frame.SetDynamicResource(Frame.BorderColorProperty, "GrayColor2");
            // The tap sits on the frame and not on the entry. The entry is disabled, so it cannot
            // take input, and the frame is the part that responds.
            frame.GestureRecognizers.Add(CreateTap(commandPath));

            var innerGrid = new Grid
            {
                ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,Auto"),
                RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("auto")
            };

            // IsEnabled is false, so the entry acts as a label. Its colours come from the Disabled
            // state in EntryCustomStyle, and the placeholder colour comes from the resource
            // "ShadowColor".
            var entry = new Entry
            {
                Margin = new Thickness(0, 1, 0, 0),
                HeightRequest = 36,
                IsEnabled = false,
                Placeholder = Translate(placeholderKey),
                PlaceholderColor = (Color)GetStaticResource("ShadowColor"),
                Style = (Style)GetStaticResource("EntryCustomStyle")
            };
            // Text binds to the selection name path, such as SelectedVehicleName. When that value
            // is empty, the placeholder shows instead.
            entry.SetBinding(Entry.TextProperty, textPath);
            entry.Effects.Add(new BorderlessEffect());
            innerGrid.Children.Add(entry);

            // The arrow goes in the Auto column, so the entry in the star column gets all the
            // remaining width.
            var arrowIcon = new FontAwesomeIcon
            {
                Margin = new Thickness(0, 0, 5, 0),
                FontSize = 16,
                HorizontalOptions = LayoutOptions.End,
                Text = "\uF107",
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(arrowIcon, 0);
            Grid.SetColumn(arrowIcon, 1);
            arrowIcon.SetDynamicResource(Label.TextColorProperty, "ShadowColor");
            innerGrid.Children.Add(arrowIcon);

            frame.Content = innerGrid;
            return frame;
        }

        /// <summary>
        /// Placed in column 3, the narrowest (0.3*) column of the filter grid, next to the three
        /// filter frames in columns 0 to 2.
        /// </summary>
        private View CreateSearchButton()
        {
            var searchButton = new PancakeView
            {
                CornerRadius = new CornerRadius(10),
                HeightRequest = 38,
                WidthRequest = 38
            };
            Grid.SetRow(searchButton, 0);
            Grid.SetColumn(searchButton, 3);
            searchButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");
            // Tapping the button runs LoadDataCommand, which searches using the current filter
            // selections.
            searchButton.GestureRecognizers.Add(CreateTap("LoadDataCommand"));

            var searchIcon = new IconView { Margin = new Thickness(10) };
            searchIcon.SetDynamicResource(IconView.ForegroundProperty, "WhiteColor");
            searchIcon.SetValue(IconView.SourceProperty, "ic_search.png");
            searchButton.Content = searchIcon;

            return searchButton;
        }

        /// <summary>
        /// The empty-state view is an image with a translated message, centred in the space left
        /// below the filter row.
        /// </summary>
        private View CreateNoDataView()
        {
            var noDataLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // InvertBooleanConverter flips IsExistData, so this view appears only while the list
            // is hidden.
            noDataLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsExistData", converter: (IValueConverter)GetStaticResource("InvertBooleanConverter")));

            var noDataImage = new SvgCachedImage
            {
                Margin = new Thickness(0),
                HeightRequest = 200,
                WidthRequest = 200,
                Source = ToImageSource("NoItem.svg"),
                VerticalOptions = LayoutOptions.Center
            };
            noDataLayout.Children.Add(noDataImage);

            var noDataLabel = new Label
            {
                FontSize = 14,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Translate("AlertListing_Label_No_Data")
            };
            noDataLayout.Children.Add(noDataLabel);

            return noDataLayout;
        }

        /// <summary>
        /// Binds the command by path instead of by instance. The command is therefore resolved from
        /// whatever binding context the host element inherits.
        /// </summary>
        private static TapGestureRecognizer CreateTap(string commandPath)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            return tap;
        }

        /// <summary>
        /// Runs the path through FFImageLoading's converter, the same way a XAML attribute string
        /// would be turned into an ImageSource.
        /// </summary>
        private static ImageSource ToImageSource(string path)
        {
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(path);
        }

        /// <summary>
        /// Calls the translation markup extension directly with no service provider and casts its
        /// result to string.
        /// </summary>
        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateResourceExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// Checks the page's own dictionary first and then the application's, so a key defined on
        /// the page hides an application key with the same name.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            // A key found in neither dictionary gives null. A caller that casts the result to a
            // value type such as Color needs the key to exist.
            return null;
        }
    }
}
