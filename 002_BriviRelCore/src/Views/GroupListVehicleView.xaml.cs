/*
 * Builds the grouped vehicle list screen in code: a search and action header, a list whose row
 * template is picked per item, an empty-result notice and a status side panel.
 */
using BriviRel.Core.Controls;
using BriviRel.Core.DataTemplateSelectors;
using BriviRel.Core.Effects;
using BriviRel.Core.Helpers;
using BriviRel.Core.Views.PartialView;
using FFImageLoading.Svg.Forms;
using Prism.Behaviors;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class GroupListVehicleView : ContentView
    {
        /// <summary>
        /// The group header and status item templates get their parentValues last, because those
        /// arrays hold the enclosing grids, which exist only once the whole tree is built.
        /// </summary>
        private void InitializeComponent()
        {
            var hasDataBackgroundColorConverter = new HasDataBackgroundColorConverter();
            var hasDataIconColorConverter = new HasDataIconColorConverter();
            var selectedStatusBackgroundColorConverter = new SelectedStatusBackgroundColorConverter();
            var selectedStatusIconColorConverter = new SelectedStatusIconColorConverter();

            var resources = new ResourceDictionary
            {
                { "HasDataBackgroundColorConverter", hasDataBackgroundColorConverter },
                { "HasDataIconColorConverter", hasDataIconColorConverter },
                { "SelectedStatusBackgroundColorConverter", selectedStatusBackgroundColorConverter },
                { "SelectedStatusIconColorConverter", selectedStatusIconColorConverter }
            };
            Resources = resources;

            resources.Add(new Style(typeof(IconView))
            {
                Setters =
                {
                    new Setter { Property = IconView.ForegroundProperty, Value = new DynamicResource("PrimaryColor") },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 17d },
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 17d },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center }
                }
            });
            resources.Add(new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.TailTruncation }
                }
            });

            var defaultContent = new DefaultTemplateContent { root = this };
            var defaultTemplate = new DataTemplate(defaultContent.LoadDataTemplate);
            defaultContent.parentValues = new object[] { defaultTemplate, resources, this };
            resources.Add("DefaultTemplateVMS", defaultTemplate);

            var lostSignalContent = new LostSignalTemplateContent { root = this };
            var lostSignalTemplate = new DataTemplate(lostSignalContent.LoadDataTemplate);
            lostSignalContent.parentValues = new object[] { lostSignalTemplate, resources, this };
            resources.Add("LostSignalTemplateVMS", lostSignalTemplate);

            var expiredContent = new ExpiredTemplateContent { root = this };
            var expiredTemplate = new DataTemplate(expiredContent.LoadDataTemplate);
            expiredContent.parentValues = new object[] { expiredTemplate, resources, this };
            resources.Add("ExpiredTemplate", expiredTemplate);

            var unpaidContent = new UnpaidTemplateContent { root = this };
            var unpaidTemplate = new DataTemplate(unpaidContent.LoadDataTemplate);
            unpaidContent.parentValues = new object[] { unpaidTemplate, resources, this };
            resources.Add("UnpaidTemplate", unpaidTemplate);

            var stopServiceContent = new StopServiceTemplateContent { root = this };
            var stopServiceTemplate = new DataTemplate(stopServiceContent.LoadDataTemplate);
            stopServiceContent.parentValues = new object[] { stopServiceTemplate, resources, this };
            resources.Add("StopServiceTemplate", stopServiceTemplate);

            var templateSelector = new ListVehicleTemplateSelector
            {
                DefaultTemplate = defaultTemplate,
                ExpiredTemplate = expiredTemplate,
                LostSignalTemplate = lostSignalTemplate,
                StopServiceTemplate = stopServiceTemplate,
                UnpaidTemplate = unpaidTemplate
            };
            resources.Add("ListVehicleTemplateSelector", templateSelector);

            // Search box
            var searchIcon = new IconView { Margin = new Thickness(13), Source = "ic_search.png" };
            searchIcon.SetDynamicResource(IconView.ForegroundProperty, "WhiteColor");
            var searchIconBox = new PancakeView
            {
                CornerRadius = new CornerRadius(20),
                WidthRequest = 40,
                Content = searchIcon
            };
            searchIconBox.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");

            entrySearchVehicle = new Entry
            {
                Placeholder = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "Online_Label_SeachVehicle2" }).ProvideValue(null)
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

            var searchBox = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = new CornerRadius(20),
                Shadow = new DropShadow { BlurRadius = 3, Offset = new Point(0, 0), Color = Color.Black },
                Content = new StackLayout
                {
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Children = { searchIconBox, entrySearchVehicle }
                }
            };
            searchBox.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            Grid.SetColumn(searchBox, 0);

            // Help button
            var helpIcon = new IconView
            {
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.Center,
                Source = "ic_infor_light.png",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25
            };
            helpIcon.SetDynamicResource(IconView.ForegroundProperty, "PrimaryColor");
            var helpTap = new TapGestureRecognizer();
            helpTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowHelpCommand");
            var helpButton = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = new CornerRadius(20),
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.End,
                WidthRequest = 40,
                Shadow = new DropShadow { BlurRadius = 3, Offset = new Point(0, 0), Color = Color.Black },
                Content = helpIcon
            };
            helpButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            helpButton.GestureRecognizers.Add(helpTap);
            Grid.SetColumn(helpButton, 1);

            // Sort button
            var sortIcon = new FontAwesomeIcon
            {
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Center,
                Text = "\uF161",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            };
            sortIcon.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
            var sortTap = new TapGestureRecognizer();
            sortTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChangeSortCommand");
            var sortButton = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = new CornerRadius(20),
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.End,
                WidthRequest = 40,
                Shadow = new DropShadow { BlurRadius = 3, Offset = new Point(0, 0), Color = Color.Black },
                Content = sortIcon
            };
            sortButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            sortButton.GestureRecognizers.Add(sortTap);
            Grid.SetColumn(sortButton, 2);

            // Vehicle group button
            var groupIcon = new IconView
            {
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.Center,
                Source = "ic_doublevehicle.png",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25
            };
            groupIcon.SetBinding(IconView.ForegroundProperty, new Binding("VehicleGroups", converter: hasDataIconColorConverter));
            var groupTap = new TapGestureRecognizer();
            groupTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectVehicleGroupCommand");
            var groupButton = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = new CornerRadius(20),
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.End,
                WidthRequest = 40,
                Shadow = new DropShadow { BlurRadius = 3, Offset = new Point(0, 0), Color = Color.Black },
                Content = groupIcon
            };
            groupButton.SetBinding(VisualElement.BackgroundColorProperty, new Binding("VehicleGroups", converter: hasDataBackgroundColorConverter));
            groupButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("VehicleGroups", converter: (IValueConverter)Application.Current.Resources["IsSpecialUserConverter"]));
            groupButton.GestureRecognizers.Add(groupTap);
            Grid.SetColumn(groupButton, 3);

            // Status filter button
            var filterIcon = new IconView
            {
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Center,
                Source = "ic_filter.png",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            };
            filterIcon.SetBinding(IconView.ForegroundProperty, new Binding("VehicleStatusSelected", converter: selectedStatusIconColorConverter));
            var filterTap = new TapGestureRecognizer();
            filterTap.Tapped += FilterCarType_Tapped;
            var filterButton = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = new CornerRadius(20),
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.End,
                WidthRequest = 40,
                Shadow = new DropShadow { BlurRadius = 3, Offset = new Point(0, 0), Color = Color.Black },
                Content = filterIcon
            };
            filterButton.SetBinding(VisualElement.BackgroundColorProperty, new Binding("VehicleStatusSelected", converter: selectedStatusBackgroundColorConverter));
            filterButton.GestureRecognizers.Add(filterTap);
            Grid.SetColumn(filterButton, 4);

            var headerGrid = new Grid
            {
                Margin = new Thickness(5, 10, 5, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                HeightRequest = 40,
                MinimumHeightRequest = 40,
                Children = { searchBox, helpButton, sortButton, groupButton, filterButton }
            };

            // Vehicle list
            var vehicleDataSource = new DataSource();
            vehicleDataSource.GroupDescriptors.Add(new GroupDescriptor { PropertyName = "VehicleGroupName" });
            var groupHeaderContent = new GroupHeaderTemplateContent { root = this };
            var groupHeaderTemplate = new DataTemplate(groupHeaderContent.LoadDataTemplate);
            var vehicleList = new SfListView
            {
                AutoFitMode = AutoFitMode.DynamicHeight,
                IsScrollBarVisible = true,
                IsScrollingEnabled = true,
                ItemTemplate = templateSelector,
                SelectionBackgroundColor = Color.Transparent,
                GroupHeaderTemplate = groupHeaderTemplate
            };
            vehicleList.SetBinding(SfListView.ItemsSourceProperty, "ListVehicle");
            vehicleList.SetBinding(SfListView.TapCommandProperty, "TapListVehicleCommand");
            vehicleList.SetValue(SfListView.DataSourceProperty, vehicleDataSource);
            Grid.SetRow(vehicleList, 0);

            // Empty result notice
            var noItemImage = new SvgCachedImage
            {
                Margin = new Thickness(0),
                HeightRequest = 200,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("NoItem.svg"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 200
            };
            lblNotFound = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "ListVehicle_Label_NotFound" }).ProvideValue(null),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            lblNotFound.SetDynamicResource(Label.TextColorProperty, "TextSecondaryColor");
            var emptyPanel = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 10,
                VerticalOptions = LayoutOptions.Center,
                Children = { noItemImage, lblNotFound }
            };
            emptyPanel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ListVehicle", converter: (IValueConverter)Application.Current.Resources["IsEmptyDataConverter"]));

            var listGrid = new Grid
            {
                Children = { vehicleList, emptyPanel }
            };

            var contentStack = new StackLayout
            {
                Children = { headerGrid, listGrid }
            };

            // Status side panel
            var swipeToClose = new SwipeGestureRecognizer { Direction = SwipeDirection.Right };
            swipeToClose.Swiped += SwipeGestureBoxStatus;
            var tapToClose = new TapGestureRecognizer();
            tapToClose.Tapped += TappedHidenBoxStatus;
            var closeArea = new StackLayout { BackgroundColor = Color.Transparent };
            closeArea.GestureRecognizers.Add(swipeToClose);
            closeArea.GestureRecognizers.Add(tapToClose);
            Grid.SetColumn(closeArea, 0);

            var statusItemContent = new StatusItemTemplateContent { root = this };
            var statusItemTemplate = new DataTemplate(statusItemContent.LoadDataTemplate);
            lvStatusCar = new SfListView
            {
                Margin = new Thickness(0),
                AutoFitMode = AutoFitMode.Height,
                ItemSpacing = new Thickness(0),
                ItemTemplate = statusItemTemplate
            };
            lvStatusCar.ItemTapped += TapStatusVehicle;
            lvStatusCar.SetBinding(SfListView.ItemsSourceProperty, "ListVehilceStatus");
            lvStatusCar.SetBinding(SfListView.SelectedItemProperty, "SelectedStatus");
            lvStatusCar.SetDynamicResource(SfListView.SelectionBackgroundColorProperty, "TextPlaceHolderColor");
            lvStatusCar.SetBinding(SfListView.TapCommandProperty, "SelectStatusVehicleCommand");

            var statusGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = { new RowDefinition { Height = GridLength.Star } },
                Children = { lvStatusCar }
            };

            var statusFrame = new Frame
            {
                Padding = new Thickness(0),
                CornerRadius = 0,
                HasShadow = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = statusGrid
            };
            statusFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");
            Grid.SetColumn(statusFrame, 1);

            boxStatusVehicle = new Grid
            {
                HorizontalOptions = LayoutOptions.End,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) }
                },
                Children = { closeArea, statusFrame }
            };

            var bodyGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { contentStack, boxStatusVehicle }
            };
            Grid.SetRow(bodyGrid, 1);

            var titleBar = new TitleBarView();
            Grid.SetRow(titleBar, 0);

            var rootGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                },
                RowSpacing = 0,
                Children = { titleBar, bodyGrid }
            };

            groupHeaderContent.parentValues = new object[] { groupHeaderTemplate, vehicleList, listGrid, contentStack, bodyGrid, rootGrid, this };
            statusItemContent.parentValues = new object[] { statusItemTemplate, lvStatusCar, statusGrid, statusFrame, boxStatusVehicle, bodyGrid, rootGrid, this };

            Content = rootGrid;
        }
    }
}
