/*
 * Builds the page's view tree in code: a title bar, vehicle and date filters, a colour legend, a
 * recording list and a busy overlay, all bound to commands and properties of the auto-wired view
 * model.
 */
using System.Collections.Generic;
using BriviRel.Core.Behaviors;
using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using BriviRel.Core.Helpers;
using FFImageLoading.Forms;
using Prism.Mvvm;
using Syncfusion.ListView.XForms;
using Syncfusion.SfBusyIndicator.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PancakeView;

namespace BriviRel.Core.Views
{
    public partial class CameraTimeChart : ContentPage
    {
        private void InitializeComponent()
        {
            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            RegisterName(nameScope, "root", this);

            SetValue(ViewModelLocator.AutowireViewModelProperty, true);
            NavigationPage.SetHasBackButton(this, false);

            var busyIndicatorStyle = new Style(typeof(SfBusyIndicator));
            busyIndicatorStyle.Setters.Add(new Setter { Property = SfBusyIndicator.AnimationTypeProperty, Value = AnimationTypes.Cupertino });
            busyIndicatorStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
            busyIndicatorStyle.Setters.Add(new Setter { Property = SfBusyIndicator.EnableAnimationProperty, Value = true });
            busyIndicatorStyle.Setters.Add(new Setter { Property = SfBusyIndicator.TextColorProperty, Value = Color.Black });
            busyIndicatorStyle.Setters.Add(new Setter { Property = SfBusyIndicator.ViewBoxHeightProperty, Value = 50 });
            busyIndicatorStyle.Setters.Add(new Setter { Property = SfBusyIndicator.ViewBoxWidthProperty, Value = 50 });
            busyIndicatorStyle.Setters.Add(new Setter { Property = SfBusyIndicator.DurationProperty, Value = 0.8f });
            Resources.Add(busyIndicatorStyle);

            // Title bar
            var titleGrid = new Grid
            {
                ColumnSpacing = 10d,
                HeightRequest = 44d,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35d) });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var closeImage = new CachedImage
            {
                Margin = new Thickness(0d, 0d, 5d, 0d),
                HeightRequest = 27d,
                HorizontalOptions = LayoutOptions.Start,
                Source = ImageSource.FromFile("ic_close.png"),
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
                FontSize = 20d,
                HorizontalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(titleLabel, 1);
            titleLabel.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            titleGrid.Children.Add(titleLabel);

            var companyIcon = new IconView
            {
                Margin = new Thickness(0d, 0d, 15d, 0d),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(companyIcon, 2);
            companyIcon.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("UserInfo.CompanyType", converter: (IValueConverter)GetStaticResource("IsCompanyConverter")));
            companyIcon.SetValue(IconView.SourceProperty, "ic_company.png");
            companyIcon.StyleClass = new List<string> { "TopIconView" };
            var tappedBehavior = new ViewTappedBehavior();
            tappedBehavior.SetValue(ViewTappedBehavior.AnimationTypeProperty, Behaviors.AnimationType.Scale);
            companyIcon.Behaviors.Add(tappedBehavior);
            var companyTap = new TapGestureRecognizer();
            companyTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectCompanyCommand");
            companyIcon.GestureRecognizers.Add(companyTap);
            titleGrid.Children.Add(companyIcon);

            NavigationPage.SetTitleView(this, titleGrid);

            // Page content
            var mainGrid = new Grid { RowSpacing = 0d };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2d) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Vehicle and date pickers
            var filterGrid = new Grid { Margin = new Thickness(10d, 5d) };
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var vehiclePanel = new Xamarin.Forms.PancakeView.PancakeView
            {
                Padding = new Thickness(0d),
                HeightRequest = 38d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            vehiclePanel.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            vehiclePanel.SetValue(Xamarin.Forms.PancakeView.PancakeView.CornerRadiusProperty, new CornerRadius(19d));
            var vehicleShadow = new DropShadow();
            vehicleShadow.SetValue(DropShadow.BlurRadiusProperty, 2f);
            vehicleShadow.SetValue(DropShadow.OffsetProperty, new Point(0d, 0d));
            vehicleShadow.SetValue(DropShadow.ColorProperty, Color.Black);
            vehiclePanel.SetValue(Xamarin.Forms.PancakeView.PancakeView.ShadowProperty, vehicleShadow);
            var vehiclePanelTap = new TapGestureRecognizer();
            vehiclePanelTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectVehicleCameraCommand");
            vehiclePanel.GestureRecognizers.Add(vehiclePanelTap);

            var vehicleStack = new StackLayout
            {
                Padding = new Thickness(10d, 0d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            var vehicleStackTap = new TapGestureRecognizer();
            vehicleStackTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectVehicleCameraCommand");
            vehicleStack.GestureRecognizers.Add(vehicleStackTap);

            var vehicleEntry = new Entry
            {
                FontSize = 14d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                InputTransparent = true,
                Placeholder = Translate("Online_Label_SeachVehicle2"),
                VerticalOptions = LayoutOptions.Center
            };
            vehicleEntry.SetDynamicResource(Entry.PlaceholderColorProperty, "TextPlaceHolderColor");
            vehicleEntry.SetBinding(Entry.TextProperty, "LstVehicleView");
            vehicleEntry.SetDynamicResource(Entry.TextColorProperty, "TextPrimaryColor");
            vehicleEntry.Effects.Add(new BorderlessEffect());
            vehicleStack.Children.Add(vehicleEntry);

            var sortIcon = new IconView
            {
                HeightRequest = 15d,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15d
            };
            sortIcon.SetDynamicResource(IconView.ForegroundProperty, "BlackColor");
            sortIcon.SetValue(IconView.SourceProperty, "ic_sortdown");
            vehicleStack.Children.Add(sortIcon);

            vehiclePanel.Content = vehicleStack;
            filterGrid.Children.Add(vehiclePanel);

            var datePanel = new Xamarin.Forms.PancakeView.PancakeView
            {
                Padding = new Thickness(0d),
                HeightRequest = 38d,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 120d
            };
            Grid.SetColumn(datePanel, 1);
            datePanel.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            datePanel.SetValue(Xamarin.Forms.PancakeView.PancakeView.CornerRadiusProperty, new CornerRadius(19d));
            var dateShadow = new DropShadow();
            dateShadow.SetValue(DropShadow.BlurRadiusProperty, 2f);
            dateShadow.SetValue(DropShadow.OffsetProperty, new Point(0d, 0d));
            ((IDynamicResourceHandler)dateShadow).SetDynamicResource(DropShadow.ColorProperty, "BlackColor");
            datePanel.SetValue(Xamarin.Forms.PancakeView.PancakeView.ShadowProperty, dateShadow);

            var dateStack = new StackLayout
            {
                Padding = new Thickness(10d, 0d, 0d, 0d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var dateTap = new TapGestureRecognizer();
            dateTap.SetBinding(TapGestureRecognizer.CommandProperty, "PushToFromDatePageCommand");
            dateStack.GestureRecognizers.Add(dateTap);

            var dateEntry = new Entry
            {
                FontSize = (double)GetStaticResource("FontSize12"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                InputTransparent = true,
                Placeholder = Translate("Common_Label_DatePicker"),
                VerticalOptions = LayoutOptions.Center
            };
            dateEntry.SetBinding(Entry.TextProperty,
                new Binding("SelectedDate", converter: (IValueConverter)GetStaticResource("DateConverter")));
            dateEntry.Effects.Add(new BorderlessEffect());
            dateStack.Children.Add(dateEntry);

            var calendarIcon = new IconView
            {
                Margin = new Thickness(0d, 0d, 5d, 0d),
                HeightRequest = 20d,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20d
            };
            calendarIcon.SetDynamicResource(IconView.ForegroundProperty, "PrimaryColor");
            calendarIcon.SetValue(IconView.SourceProperty, "ic_calendar.png");
            dateStack.Children.Add(calendarIcon);

            datePanel.Content = dateStack;
            filterGrid.Children.Add(datePanel);
            mainGrid.Children.Add(filterGrid);

            // Legend
            var legendGrid = new Grid { Padding = new Thickness(10d, 0d) };
            Grid.SetRow(legendGrid, 1);
            legendGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            legendGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            legendGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            legendGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var hasVideoStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10d
            };
            var hasVideoMark = new Xamarin.Forms.PancakeView.PancakeView
            {
                Padding = new Thickness(0d),
                BackgroundColor = Color.FromHex("#FF8A00"),
                HeightRequest = 20d,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20d
            };
            hasVideoMark.SetValue(Xamarin.Forms.PancakeView.PancakeView.CornerRadiusProperty, new CornerRadius(10d));
            hasVideoStack.Children.Add(hasVideoMark);
            var hasVideoLabel = new Label { VerticalOptions = LayoutOptions.Center };
            hasVideoStack.Children.Add(hasVideoLabel);
            legendGrid.Children.Add(hasVideoStack);

            var saveVideoStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10d
            };
            Grid.SetColumn(saveVideoStack, 1);
            var saveVideoMark = new Xamarin.Forms.PancakeView.PancakeView
            {
                Padding = new Thickness(0d),
                BackgroundColor = Color.FromHex("#18A0FB"),
                HeightRequest = 20d,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20d
            };
            saveVideoMark.SetValue(Xamarin.Forms.PancakeView.PancakeView.CornerRadiusProperty, new CornerRadius(10d));
            saveVideoStack.Children.Add(saveVideoMark);
            var saveVideoLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            saveVideoStack.Children.Add(saveVideoLabel);
            legendGrid.Children.Add(saveVideoStack);

            var noteLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.FromHex("#18A0FB")
            };
            Grid.SetRow(noteLabel, 1);
            Grid.SetColumnSpan(noteLabel, 2);
            legendGrid.Children.Add(noteLabel);
            mainGrid.Children.Add(legendGrid);

            // Recording list
            var chartList = new SfListView
            {
                AutoFitMode = AutoFitMode.DynamicHeight,
                IsScrollBarVisible = true,
                ItemSpacing = new Thickness(0d, 3d),
                LoadMoreOption = LoadMoreOption.Manual,
                SelectionBackgroundColor = Color.FromHex("#FFFBD8"),
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None
            };
            Grid.SetRow(chartList, 3);
            chartList.SetBinding(SfListView.ItemsSourceProperty, new Binding("ChartItemsSource", BindingMode.OneWay));
            chartList.SetBinding(SfListView.LoadMoreCommandProperty, "LoadMoreItemsCommand");
            chartList.SetBinding(SfListView.LoadMoreCommandParameterProperty, new Binding(".", source: chartList));
            chartList.SetBinding(SfListView.TapCommandProperty, "GotoResreamTabCommand");

            var templateLoader = new cb();
            var itemTemplate = new DataTemplate(templateLoader.LoadDataTemplate);
            templateLoader.parentValues = new object[] { itemTemplate, chartList, mainGrid, this };
            templateLoader.root = this;
            chartList.ItemTemplate = itemTemplate;
            mainGrid.Children.Add(chartList);

            var busyIndicator = new SfBusyIndicator();
            Grid.SetRowSpan(busyIndicator, 4);
            busyIndicator.SetBinding(SfBusyIndicator.IsBusyProperty, "IsBusy");
            mainGrid.Children.Add(busyIndicator);

            RegisterName(nameScope, "title", titleLabel);
            RegisterName(nameScope, "entrySearch", vehicleEntry);
            RegisterName(nameScope, "timehasvideo", hasVideoLabel);
            RegisterName(nameScope, "timesavevideo", saveVideoLabel);
            RegisterName(nameScope, "txtnote", noteLabel);
            RegisterName(nameScope, "listview", chartList);

            root = this;
            title = titleLabel;
            entrySearch = vehicleEntry;
            timehasvideo = hasVideoLabel;
            timesavevideo = saveVideoLabel;
            txtnote = noteLabel;
            listview = chartList;

            Content = mainGrid;
        }

        private static void RegisterName(INameScope scope, string name, Element element)
        {
            scope.RegisterName(name, element);
            // An existing StyleId is kept, so only unnamed elements take the scope name.
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
        }

        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            // Page resources win over application ones, and a key found in neither yields null.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }

        private static string Translate(string key)
        {
            return (string)new TranslateResourceExtension { Text = key }.ProvideValue(null);
        }
    }
}
