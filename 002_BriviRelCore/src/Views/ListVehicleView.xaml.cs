/*
 * Builds the vehicle list screen in code. It registers converters, styles and one item template
 * per vehicle status, then lays out a search and action toolbar, the vehicle list with an
 * empty-state panel, and a status side panel bound to view-model commands.
 */
using BriviRel.Core.Controls;
using BriviRel.Core.DataTemplateSelectors;
using BriviRel.Core.Effects;
using BriviRel.Core.Views.PartialView;
using FFImageLoading.Svg.Forms;
using Prism.Behaviors;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PancakeView;

namespace BriviRel.Core.Views
{
    public partial class ListVehicleView : ContentView
    {
        private void InitializeComponent()
        {
            var hasDataBackgroundColorConverter = new HasDataBackgroundColorConverter();
            var hasDataIconColorConverter = new HasDataIconColorConverter();
            var selectedStatusBackgroundColorConverter = new SelectedStatusBackgroundColorConverter();
            var selectedStatusIconColorConverter = new SelectedStatusIconColorConverter();

            var resources = new ResourceDictionary();
            Resources = resources;
            resources.Add("HasDataBackgroundColorConverter", hasDataBackgroundColorConverter);
            resources.Add("HasDataIconColorConverter", hasDataIconColorConverter);
            resources.Add("SelectedStatusBackgroundColorConverter", selectedStatusBackgroundColorConverter);
            resources.Add("SelectedStatusIconColorConverter", selectedStatusIconColorConverter);

            var iconStyle = new Style(typeof(IconView));
            iconStyle.Setters.Add(new Setter { Property = IconView.ForegroundProperty, Value = new DynamicResource("PrimaryColor") });
            iconStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 17d });
            iconStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 17d });
            iconStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            resources.Add(iconStyle);

            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.TailTruncation });
            resources.Add(labelStyle);

            var defaultTemplateLoader = new DefaultTemplateVmsLoader { root = this };
            var defaultTemplate = new DataTemplate(defaultTemplateLoader.LoadDataTemplate);
            defaultTemplateLoader.parentValues = new object[] { defaultTemplate, resources, this };
            resources.Add("DefaultTemplateVMS", defaultTemplate);

            var lostSignalTemplateLoader = new LostSignalTemplateVmsLoader { root = this };
            var lostSignalTemplate = new DataTemplate(lostSignalTemplateLoader.LoadDataTemplate);
            lostSignalTemplateLoader.parentValues = new object[] { lostSignalTemplate, resources, this };
            resources.Add("LostSignalTemplateVMS", lostSignalTemplate);

            var expiredTemplateLoader = new ExpiredTemplateLoader { root = this };
            var expiredTemplate = new DataTemplate(expiredTemplateLoader.LoadDataTemplate);
            expiredTemplateLoader.parentValues = new object[] { expiredTemplate, resources, this };
            resources.Add("ExpiredTemplate", expiredTemplate);

            var unpaidTemplateLoader = new UnpaidTemplateLoader { root = this };
            var unpaidTemplate = new DataTemplate(unpaidTemplateLoader.LoadDataTemplate);
            unpaidTemplateLoader.parentValues = new object[] { unpaidTemplate, resources, this };
            resources.Add("UnpaidTemplate", unpaidTemplate);

            var stopServiceTemplateLoader = new StopServiceTemplateLoader { root = this };
            var stopServiceTemplate = new DataTemplate(stopServiceTemplateLoader.LoadDataTemplate);
            stopServiceTemplateLoader.parentValues = new object[] { stopServiceTemplate, resources, this };
            resources.Add("StopServiceTemplate", stopServiceTemplate);

            var duplicateImeiTemplateLoader = new DuplicateImeiTemplateLoader { root = this };
            var duplicateImeiTemplate = new DataTemplate(duplicateImeiTemplateLoader.LoadDataTemplate);
            duplicateImeiTemplateLoader.parentValues = new object[] { duplicateImeiTemplate, resources, this };
            resources.Add("DuplicateIMEITemplate", duplicateImeiTemplate);

            var vehicleTemplateSelector = new ListVehicleTemplateSelector
            {
                DefaultTemplate = defaultTemplate,
                DulicateIMEITemplate = duplicateImeiTemplate,
                ExpiredTemplate = expiredTemplate,
                LostSignalTemplate = lostSignalTemplate,
                StopServiceTemplate = stopServiceTemplate,
                UnpaidTemplate = unpaidTemplate
            };
            resources.Add("ListVehicleTemplateSelector", vehicleTemplateSelector);

            var rootGrid = new Grid { RowSpacing = 0 };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var titleBar = new TitleBarView();
            Grid.SetRow(titleBar, 0);
            rootGrid.Children.Add(titleBar);

            var contentGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(contentGrid, 1);

            var mainStack = new StackLayout();

            var toolbar = new StackLayout
            {
                Margin = new Thickness(5, 10, 5, 0),
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                MinimumHeightRequest = 40,
                Orientation = StackOrientation.Horizontal,
                Spacing = 5
            };

            var searchBox = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = 20,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Shadow = CreateShadow()
            };
            searchBox.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");

            var searchStack = new StackLayout
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };

            var searchIconBox = new PancakeView
            {
                CornerRadius = 20,
                WidthRequest = 40
            };
            searchIconBox.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");

            var searchIcon = new IconView { Margin = new Thickness(13) };
            searchIcon.SetDynamicResource(IconView.ForegroundProperty, "WhiteColor");
            searchIcon.SetValue(IconView.SourceProperty, "ic_search.png");
            searchIconBox.Content = searchIcon;
            searchStack.Children.Add(searchIconBox);

            entrySearchVehicle = new Entry();
            entrySearchVehicle.SetBinding(Entry.TextProperty, new Binding("SearchedText"));
            var searchBehavior = new EventToCommandBehavior
            {
                EventArgsConverter = AppResource<IValueConverter>("TextChangedEventArgsConverter"),
                EventName = "TextChanged"
            };
            searchBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("SearchVehicleCommand"));
            entrySearchVehicle.Behaviors.Add(searchBehavior);
            entrySearchVehicle.Effects.Add(new BorderlessEffect());
            searchStack.Children.Add(entrySearchVehicle);

            searchBox.Content = searchStack;
            toolbar.Children.Add(searchBox);

            var helpButton = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = 20,
                HeightRequest = 40,
                WidthRequest = 40,
                Shadow = CreateShadow()
            };
            helpButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            var helpTap = new TapGestureRecognizer();
            helpTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ShowHelpCommand"));
            helpButton.GestureRecognizers.Add(helpTap);

            var helpIcon = new IconView
            {
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25
            };
            helpIcon.SetDynamicResource(IconView.ForegroundProperty, "PrimaryColor");
            helpIcon.SetValue(IconView.SourceProperty, "ic_infor_light.png");
            helpButton.Content = helpIcon;
            toolbar.Children.Add(helpButton);

            var sortButton = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = 20,
                HeightRequest = 40,
                WidthRequest = 40,
                Shadow = CreateShadow()
            };
            sortButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            var sortTap = new TapGestureRecognizer();
            sortTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ChangeSortCommand"));
            sortButton.GestureRecognizers.Add(sortTap);

            var sortIcon = new FontAwesomeIcon
            {
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Center,
                Text = "\uF161",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            };
            sortIcon.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
            sortButton.Content = sortIcon;
            toolbar.Children.Add(sortButton);

            var groupButton = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = 20,
                HeightRequest = 40,
                WidthRequest = 40,
                Shadow = CreateShadow()
            };
            groupButton.SetBinding(VisualElement.BackgroundColorProperty, new Binding("VehicleGroups", converter: hasDataBackgroundColorConverter));
            groupButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("UserInfo.UserType", converter: AppResource<IValueConverter>("IsSpecialUserConverter")));
            var groupTap = new TapGestureRecognizer();
            groupTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("SelectVehicleGroupCommand"));
            groupButton.GestureRecognizers.Add(groupTap);

            var groupIcon = new IconView
            {
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25
            };
            groupIcon.SetBinding(IconView.ForegroundProperty, new Binding("VehicleGroups", converter: hasDataIconColorConverter));
            groupIcon.SetValue(IconView.SourceProperty, "ic_doublevehicle.png");
            groupButton.Content = groupIcon;
            toolbar.Children.Add(groupButton);

            var filterButton = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = 20,
                HeightRequest = 40,
                WidthRequest = 40,
                Shadow = CreateShadow()
            };
            filterButton.SetBinding(VisualElement.BackgroundColorProperty, new Binding("VehicleStatusSelected", converter: selectedStatusBackgroundColorConverter));
            var filterTap = new TapGestureRecognizer();
            filterTap.Tapped += FilterCarType_Tapped;
            filterButton.GestureRecognizers.Add(filterTap);

            var filterIcon = new IconView
            {
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            };
            filterIcon.SetBinding(IconView.ForegroundProperty, new Binding("VehicleStatusSelected", converter: selectedStatusIconColorConverter));
            filterIcon.SetValue(IconView.SourceProperty, "ic_filter.png");
            filterButton.Content = filterIcon;
            toolbar.Children.Add(filterButton);

            mainStack.Children.Add(toolbar);

            var listGrid = new Grid();

            var listVehicle = new SfListView
            {
                AutoFitMode = AutoFitMode.DynamicHeight,
                IsScrollBarVisible = true,
                IsScrollingEnabled = true,
                ItemTemplate = vehicleTemplateSelector,
                SelectionBackgroundColor = Color.Transparent
            };
            Grid.SetRow(listVehicle, 0);
            listVehicle.SetBinding(SfListView.ItemsSourceProperty, new Binding("ListVehicle"));
            listVehicle.SetBinding(SfListView.TapCommandProperty, new Binding("TapListVehicleCommand"));
            listGrid.Children.Add(listVehicle);

            var emptyStack = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 10,
                VerticalOptions = LayoutOptions.Center
            };
            emptyStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("ListVehicle", converter: AppResource<IValueConverter>("IsEmptyDataConverter")));

            var noItemImage = new SvgCachedImage
            {
                Margin = new OnIdiom<Thickness>
                {
                    Phone = new Thickness(0, 0, 0, 0),
                    Desktop = new Thickness(0),
                    Tablet = new Thickness(0)
                },
                HeightRequest = 200,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 200
            };
            noItemImage.SetValue(FFImageLoading.Forms.CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("NoItem.svg"));
            emptyStack.Children.Add(noItemImage);

            lblNotFound = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            lblNotFound.SetDynamicResource(Label.TextColorProperty, "TextSecondaryColor");
            emptyStack.Children.Add(lblNotFound);

            listGrid.Children.Add(emptyStack);
            mainStack.Children.Add(listGrid);
            contentGrid.Children.Add(mainStack);

            boxStatusVehicle = new Grid { HorizontalOptions = LayoutOptions.End };
            boxStatusVehicle.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            boxStatusVehicle.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

            var swipeArea = new StackLayout { BackgroundColor = Color.Transparent };
            Grid.SetColumn(swipeArea, 0);
            var swipeGesture = new SwipeGestureRecognizer { Direction = SwipeDirection.Right };
            swipeGesture.Swiped += SwipeGestureBoxStatus;
            swipeArea.GestureRecognizers.Add(swipeGesture);
            var hideTap = new TapGestureRecognizer();
            hideTap.Tapped += TappedHidenBoxStatus;
            swipeArea.GestureRecognizers.Add(hideTap);
            boxStatusVehicle.Children.Add(swipeArea);

            var statusFrame = new Frame
            {
                Padding = new Thickness(0),
                CornerRadius = 0,
                HasShadow = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(statusFrame, 1);
            statusFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");

            var statusGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            statusGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            lvStatusCar = new SfListView
            {
                Margin = new Thickness(0),
                AutoFitMode = AutoFitMode.Height,
                ItemSpacing = new Thickness(0)
            };
            lvStatusCar.ItemTapped += TapStatusVehicle;
            lvStatusCar.SetBinding(SfListView.ItemsSourceProperty, new Binding("ListVehilceStatus"));
            lvStatusCar.SetBinding(SfListView.SelectedItemProperty, new Binding("SelectedStatus"));
            lvStatusCar.SetDynamicResource(SfListView.SelectionBackgroundColorProperty, "TextPlaceHolderColor");
            lvStatusCar.SetBinding(SfListView.TapCommandProperty, new Binding("SelectStatusVehicleCommand"));

            var statusTemplateLoader = new StatusItemTemplateLoader { root = this };
            var statusTemplate = new DataTemplate(statusTemplateLoader.LoadDataTemplate);
            statusTemplateLoader.parentValues = new object[] { statusTemplate, lvStatusCar, statusGrid, statusFrame, boxStatusVehicle, contentGrid, rootGrid, this };
            lvStatusCar.ItemTemplate = statusTemplate;

            statusGrid.Children.Add(lvStatusCar);
            statusFrame.Content = statusGrid;
            boxStatusVehicle.Children.Add(statusFrame);
            contentGrid.Children.Add(boxStatusVehicle);
            rootGrid.Children.Add(contentGrid);

            @this = this;
            Content = rootGrid;
        }

        /// <summary>
        /// Returns a new shadow on each call, so every toolbar button gets its own instance.
        /// </summary>
        private static DropShadow CreateShadow()
        {
            return new DropShadow
            {
                BlurRadius = 3f,
                Offset = new Point(0, 0),
                Color = Color.Black
            };
        }

        private static T AppResource<T>(string key)
        {
            // Reads app-wide resources; a missing key or a value of another type throws here.
            return (T)Application.Current.Resources[key];
        }
    }
}
