#pragma warning disable 1591

using System.Collections.Generic;
using System.Reflection;
using Xamarin.Forms;

namespace BriviRel.Core.Views {
    
    
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute(@"Views\Maintenance\MaintenanceDetailPage.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class MaintenanceDetailPage : global::Xamarin.Forms.ContentPage {
        
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            if (global::Xamarin.Forms.Internals.ResourceLoader.IsEnabled) {
                var resourceLoader = new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery();
                resourceLoader.AssemblyName = typeof(MaintenanceDetailPage).GetTypeInfo().Assembly.GetName();
                resourceLoader.ResourcePath = "Views/Maintenance/MaintenanceDetailPage.xaml";
                resourceLoader.Instance = this;
                if (global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(resourceLoader)) {
                    __InitComponentRuntime();
                    return;
                }
            }
            if ((global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null)) {
                if ((global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(this.GetType()) != null)) {
                    __InitComponentRuntime();
                    return;
                }
            }

            var nameScope = global::Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("root", this);
            if (StyleId == null) {
                StyleId = "root";
            }
            root = this;

            Resources = new ResourceDictionary();
            Resources.Add("BackgroundColorStatusTypeConverter", new BackgroundColorStatusTypeConverter());
            Resources.Add("TypeNormConverter", new TypeNormConverter());
            SetValue(global::Prism.Mvvm.ViewModelLocator.AutowireViewModelProperty, (bool?)true);

            // Title bar
            var titleGrid = new Grid {
                Margin = new Thickness(0, 0, 35, 0),
                ColumnSpacing = 10,
                HeightRequest = 44,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var closeImage = new global::FFImageLoading.Forms.CachedImage {
                HeightRequest = 27,
                HorizontalOptions = LayoutOptions.Start,
                Source = (ImageSource)new global::FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("ic_close.png"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(closeImage, 0);
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "ClosePageCommand");
            closeImage.GestureRecognizers.Add(closeTap);
            titleGrid.Children.Add(closeImage);

            var titleLabel = new Label {
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                Text = "Chi tiết bảo dưỡng",
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(titleLabel, 1);
            titleLabel.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            titleGrid.Children.Add(titleLabel);
            NavigationPage.SetTitleView(this, titleGrid);

            // Page content
            var contentLayout = new AbsoluteLayout {
                BackgroundColor = Color.FromHex("#E0E0E0"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var mainGrid = new Grid { RowSpacing = 10 };
            AbsoluteLayout.SetLayoutBounds(mainGrid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainGrid, AbsoluteLayoutFlags.All);
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Vehicle summary
            var vehicleInfoLayout = new StackLayout {
                Padding = new Thickness(10),
                BackgroundColor = (Color)GetStaticResource("WhiteColor")
            };
            Grid.SetRow(vehicleInfoLayout, 0);
            vehicleInfoLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("ListMaintenanceVehicleDetail", converter: (IValueConverter)GetStaticResource("HasDataConverter")));

            var vehicleHeaderLayout = new StackLayout {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };

            var vehicleTextLayout = new StackLayout {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Spacing = 3,
                VerticalOptions = LayoutOptions.Center
            };

            var privateCodeLabel = new Label {
                FontSize = (double)GetStaticResource("FontSize14"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                StyleClass = new List<string> { "BoldText" }
            };
            privateCodeLabel.SetBinding(Label.TextProperty, "SelectedVehicle.PrivateCode");
            privateCodeLabel.TextColor = (Color)GetStaticResource("PrimaryColor");
            vehicleTextLayout.Children.Add(privateCodeLabel);

            var vehicleDetailLayout = new StackLayout {
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };

            var brandLabel = new Label {
                FontSize = (double)GetStaticResource("FontSize10"),
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            var brandSpan = new Span();
            brandSpan.SetBinding(Span.TextProperty, "ListMaintenanceVehicleDetail.VehicleBrand");
            brandLabel.FormattedText = new FormattedString {
                Spans = { brandSpan }
            };
            vehicleDetailLayout.Children.Add(brandLabel);

            var kmLabel = new Label {
                FontSize = (double)GetStaticResource("FontSize10"),
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            kmLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(".", converter: (IValueConverter)GetStaticResource("TypeNormConverter"), converterParameter: "1"));
            var totalKmsSpan = new Span();
            totalKmsSpan.SetBinding(Span.TextProperty, "ListMaintenanceVehicleDetail.TotalKms");
            kmLabel.FormattedText = new FormattedString {
                Spans = { new Span { Text = " | " }, totalKmsSpan, new Span { Text = " km" } }
            };
            vehicleDetailLayout.Children.Add(kmLabel);

            var machineOnLabel = new Label {
                FontSize = (double)GetStaticResource("FontSize10"),
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            machineOnLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(".", converter: (IValueConverter)GetStaticResource("TypeNormConverter"), converterParameter: "2"));
            var totalMachineOnSpan = new Span();
            totalMachineOnSpan.SetBinding(Span.TextProperty, "ListMaintenanceVehicleDetail.TotalMachineOn");
            machineOnLabel.FormattedText = new FormattedString {
                Spans = { new Span { Text = " | " }, totalMachineOnSpan, new Span { Text = " giờ" } }
            };
            vehicleDetailLayout.Children.Add(machineOnLabel);

            vehicleTextLayout.Children.Add(vehicleDetailLayout);
            vehicleHeaderLayout.Children.Add(vehicleTextLayout);

            var createButton = new global::Sharpnado.MaterialFrame.MaterialFrame {
                Padding = new Thickness(0),
                CornerRadius = 18,
                HasShadow = false,
                HeightRequest = 35,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                LightThemeBackgroundColor = Color.FromHex("#00ADE5"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 35
            };
            var createTap = new TapGestureRecognizer();
            createTap.SetBinding(TapGestureRecognizer.CommandProperty, "CreateMaintenanceVehicleCommand");
            createButton.GestureRecognizers.Add(createTap);

            var createIcon = new global::BriviRel.Core.Controls.IconView {
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            };
            createIcon.SetDynamicResource(global::BriviRel.Core.Controls.IconView.ForegroundProperty, "WhiteColor");
            createIcon.SetValue(global::BriviRel.Core.Controls.IconView.SourceProperty, "ic_updatemaintenance.png");
            createButton.Content = createIcon;
            vehicleHeaderLayout.Children.Add(createButton);

            vehicleInfoLayout.Children.Add(vehicleHeaderLayout);
            mainGrid.Children.Add(vehicleInfoLayout);

            // Filters and list
            var listLayout = new StackLayout {
                BackgroundColor = (Color)GetStaticResource("WhiteColor"),
                Spacing = 0
            };
            Grid.SetRow(listLayout, 1);

            var filterGrid = new Grid {
                Padding = new Thickness(10),
                ColumnSpacing = 5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 5
            };
            filterGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            filterGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var filterTitleLabel = new Label {
                FontSize = (double)GetStaticResource("FontSize12"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                StyleClass = new List<string> { "BoldText" },
                Text = "Hạng mục bảo dưỡng",
                TextColor = (Color)GetStaticResource("PrimaryColor")
            };
            Grid.SetRow(filterTitleLabel, 0);
            Grid.SetColumnSpan(filterTitleLabel, 4);
            filterGrid.Children.Add(filterTitleLabel);

            var serviceTypeFrame = new Frame {
                Padding = new Thickness(5, 0, 9, 0),
                CornerRadius = 6,
                HasShadow = false,
                HeightRequest = 35,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(serviceTypeFrame, 1);
            Grid.SetColumn(serviceTypeFrame, 0);
            Grid.SetColumnSpan(serviceTypeFrame, 2);
            serviceTypeFrame.SetDynamicResource(Frame.BorderColorProperty, "GrayColor2");
            var serviceTypeTap = new TapGestureRecognizer();
            serviceTypeTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectMaintenanceServiceTypeCommand");
            serviceTypeFrame.GestureRecognizers.Add(serviceTypeTap);

            var serviceTypeGrid = new Grid();
            serviceTypeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            serviceTypeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var serviceTypeEntry = new Entry {
                FontSize = (double)GetStaticResource("FontSize13"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                InputTransparent = true,
                Placeholder = "Hạng mục bảo dưỡng",
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(serviceTypeEntry, 0);
            serviceTypeEntry.SetBinding(Entry.TextProperty, "SelectedMaintenanceServiceType.ServiceName");
            serviceTypeEntry.Effects.Add(new global::BriviRel.Core.Effects.BorderlessEffect());
            serviceTypeGrid.Children.Add(serviceTypeEntry);

            var serviceTypeIcon = new global::BriviRel.Core.Controls.IconView {
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15
            };
            Grid.SetColumn(serviceTypeIcon, 1);
            serviceTypeIcon.SetDynamicResource(global::BriviRel.Core.Controls.IconView.ForegroundProperty, "BlackColor");
            serviceTypeIcon.SetValue(global::BriviRel.Core.Controls.IconView.SourceProperty, "ic_sortdown.png");
            serviceTypeGrid.Children.Add(serviceTypeIcon);

            serviceTypeFrame.Content = serviceTypeGrid;
            filterGrid.Children.Add(serviceTypeFrame);

            var statusFrame = new Frame {
                Padding = new Thickness(5, 0, 9, 0),
                CornerRadius = 6,
                HasShadow = false,
                HeightRequest = 35,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(statusFrame, 1);
            Grid.SetColumn(statusFrame, 2);
            statusFrame.SetDynamicResource(Frame.BorderColorProperty, "GrayColor2");
            var statusTap = new TapGestureRecognizer();
            statusTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectMaintenanceStatusCommand");
            statusFrame.GestureRecognizers.Add(statusTap);

            var statusGrid = new Grid();
            statusGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            statusGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var statusEntry = new Entry {
                FontSize = (double)GetStaticResource("FontSize13"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                InputTransparent = true,
                Placeholder = "Trạng thái",
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(statusEntry, 0);
            statusEntry.SetBinding(Entry.TextProperty, "SelectedMaintenanceStatus.StatusName");
            statusEntry.Effects.Add(new global::BriviRel.Core.Effects.BorderlessEffect());
            statusGrid.Children.Add(statusEntry);

            var statusIcon = new global::BriviRel.Core.Controls.IconView {
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15
            };
            Grid.SetColumn(statusIcon, 1);
            statusIcon.SetDynamicResource(global::BriviRel.Core.Controls.IconView.ForegroundProperty, "BlackColor");
            statusIcon.SetValue(global::BriviRel.Core.Controls.IconView.SourceProperty, "ic_sortdown.png");
            statusGrid.Children.Add(statusIcon);

            statusFrame.Content = statusGrid;
            filterGrid.Children.Add(statusFrame);

            var searchLayout = new StackLayout {
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(searchLayout, 1);
            Grid.SetColumn(searchLayout, 3);

            var searchButton = new global::Sharpnado.MaterialFrame.MaterialFrame {
                Padding = new Thickness(0),
                CornerRadius = 6,
                HasShadow = false,
                HeightRequest = 35,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 35
            };
            searchButton.SetDynamicResource(global::Sharpnado.MaterialFrame.MaterialFrame.LightThemeBackgroundColorProperty, "PrimaryColor");
            nameScope.RegisterName("btnKeySearch", searchButton);
            if (searchButton.StyleId == null) {
                searchButton.StyleId = "btnKeySearch";
            }
            btnKeySearch = searchButton;
            var searchTap = new TapGestureRecognizer();
            searchTap.SetBinding(TapGestureRecognizer.CommandProperty, "SearchDataCommand");
            searchButton.GestureRecognizers.Add(searchTap);

            var searchIcon = new global::BriviRel.Core.Controls.IconView {
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            };
            searchIcon.SetDynamicResource(global::BriviRel.Core.Controls.IconView.ForegroundProperty, "WhiteColor");
            searchIcon.SetValue(global::BriviRel.Core.Controls.IconView.SourceProperty, "ic_search.png");
            searchButton.Content = searchIcon;
            searchLayout.Children.Add(searchButton);
            filterGrid.Children.Add(searchLayout);

            listLayout.Children.Add(filterGrid);

            var maintenanceListView = new global::Syncfusion.ListView.XForms.SfListView();
            maintenanceListView.SetValue(global::Syncfusion.ListView.XForms.SfListView.AutoFitModeProperty, global::Syncfusion.ListView.XForms.AutoFitMode.DynamicHeight);
            maintenanceListView.SetValue(global::Syncfusion.ListView.XForms.SfListView.IsScrollBarVisibleProperty, true);
            maintenanceListView.SetValue(global::Syncfusion.ListView.XForms.SfListView.IsScrollingEnabledProperty, true);
            maintenanceListView.SetValue(global::Syncfusion.ListView.XForms.SfListView.ItemSpacingProperty, new Thickness(0, 0, 0, 10));
            maintenanceListView.SetBinding(global::Syncfusion.ListView.XForms.SfListView.ItemsSourceProperty, "ListMaintenanceVehicleDetail.ListMaintenanceDetail");
            maintenanceListView.SetValue(global::Syncfusion.ListView.XForms.SfListView.SelectionBackgroundColorProperty, Color.Transparent);

            var itemTemplate = new DataTemplate();
            var itemTemplateLoader = new ListItemTemplate();
            itemTemplateLoader.parentValues = new object[] { itemTemplate, maintenanceListView, listLayout, mainGrid, contentLayout, this };
            itemTemplateLoader.root = this;
            ((global::Xamarin.Forms.Internals.IDataTemplate)itemTemplate).LoadTemplate = itemTemplateLoader.LoadDataTemplate;
            maintenanceListView.SetValue(global::Syncfusion.ListView.XForms.SfListView.ItemTemplateProperty, itemTemplate);
            listLayout.Children.Add(maintenanceListView);

            mainGrid.Children.Add(listLayout);

            // Empty state
            var emptyLayout = new StackLayout {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 10,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(emptyLayout, 1);
            emptyLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("ListMaintenanceVehicleDetail.ListMaintenanceDetail", converter: (IValueConverter)GetStaticResource("IsEmptyDataConverter")));

            var noItemImage = new global::FFImageLoading.Svg.Forms.SvgCachedImage {
                Margin = new Thickness(0),
                HeightRequest = 200,
                Source = (ImageSource)new global::FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("NoItem.svg"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 200
            };
            emptyLayout.Children.Add(noItemImage);

            var noDataLabel = new Label {
                HorizontalOptions = LayoutOptions.Center,
                Text = "Không có dữ liệu",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            noDataLabel.SetDynamicResource(Label.TextColorProperty, "TextSecondaryColor");
            emptyLayout.Children.Add(noDataLabel);

            mainGrid.Children.Add(emptyLayout);
            contentLayout.Children.Add(mainGrid);
            Content = contentLayout;
        }

        private object GetStaticResource(string key) {
            if (Resources != null && Resources.TryGetValue(key, out var value)) {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
