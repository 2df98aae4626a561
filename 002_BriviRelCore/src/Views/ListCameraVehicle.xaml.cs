/*
 * Builds a camera-image list page entirely in code. It lays out a title bar with close, company
 * and help icons, then a filter area with two time pickers, a date picker, a tap-to-pick vehicle
 * field and a search button. Below that come a total-count label and a paged image list with an
 * empty-state overlay. Controls bind by path to the page's binding context, so that context
 * supplies all data and commands.
 */
using System;
using System.Collections.Generic;
using BriviRel.Core.Behaviors;
using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using BriviRel.Core.Helpers;
using BriviRel.Core.ViewModels.Camera;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Sharpnado.MaterialFrame;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListCameraVehicle : ContentPage
    {
        public ListCameraVehicle()
        {
            InitializeComponent();
        }

        private static string Translate(string key)
        {
            // Runs the translation markup extension directly with a null service provider and
            // casts its result to string.
            return (string)((IMarkupExtension)new TranslateResourceExtension { Text = key }).ProvideValue(null);
        }

        private static object GetStaticResource(string key)
        {
            // Callers cast the result, so each key must hold a value of the cast type.
            return Application.Current.Resources[key];
        }

        private static TapGestureRecognizer CreateTap(string commandPath)
        {
            var tap = new TapGestureRecognizer();
            // The path resolves against the inherited binding context.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            return tap;
        }

        private static Frame CreateInputFrame(int row, int column, View content)
        {
            var frame = new Frame
            {
                Padding = new Thickness(5, 0, 5, 0),
                CornerRadius = 5f,
                HasShadow = false,
                HeightRequest = 35,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.Center,
                Content = content
            };
            // Row and column are attached values, applied once the caller adds the frame to a
            // grid.
            Grid.SetRow(frame, row);
            Grid.SetColumn(frame, column);
            // Dynamic resources let theme colour changes restyle the frame without rebuilding it.
            frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            frame.SetDynamicResource(Frame.BorderColorProperty, "GrayColor");
            return frame;
        }

        private static TimePicker CreateTimePicker(string timePath)
        {
            var picker = new TimePicker
            {
                FontSize = (double)GetStaticResource("FontSize12"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            picker.SetDynamicResource(TimePicker.TextColorProperty, "TextPrimaryColor");
            // TimePicker.Time binds two-way by default, so a picked time writes back to the bound
            // path.
            picker.SetBinding(TimePicker.TimeProperty, timePath);
            picker.Effects.Add(new BorderlessEffect());
            return picker;
        }

        private void InitializeComponent()
        {
            @this = this;

            Title = Translate("Camera_Label_TilePage");
            NavigationPage.SetBackButtonTitle(this, "");

            // Title bar
            var titleGrid = new Grid
            {
                ColumnSpacing = 10,
                HeightRequest = 44,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });

            var closeImage = new CachedImage
            {
                Margin = new Thickness(0, 0, 5, 0),
                HeightRequest = 27,
                HorizontalOptions = LayoutOptions.Start,
                Source = ImageSource.FromFile("ic_close.png"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(closeImage, 0);
            closeImage.GestureRecognizers.Add(CreateTap("ClosePageCommand"));
            titleGrid.Children.Add(closeImage);

            var titleLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(titleLabel, 1);
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title", source: this));
            titleLabel.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            titleGrid.Children.Add(titleLabel);

            var companyIcon = new IconView
            {
                HorizontalOptions = LayoutOptions.Center,
                StyleClass = new List<string> { "TopIconView" },
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(companyIcon, 2);
            companyIcon.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("UserInfo.CompanyType", converter: (IValueConverter)GetStaticResource("IsCompanyConverter")));
            companyIcon.SetValue(IconView.SourceProperty, "ic_company.png");
            var companyTappedBehavior = new ViewTappedBehavior();
            companyTappedBehavior.SetValue(ViewTappedBehavior.AnimationTypeProperty, AnimationType.Scale);
            companyIcon.Behaviors.Add(companyTappedBehavior);
            companyIcon.GestureRecognizers.Add(CreateTap("SelectCompanyCommand"));
            titleGrid.Children.Add(companyIcon);

            var helpIcon = new IconView
            {
                Margin = new Thickness(0, 0, 10, 0),
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(helpIcon, 3);
            helpIcon.SetDynamicResource(IconView.ForegroundProperty, "WhiteColor");
            helpIcon.SetValue(IconView.SourceProperty, "ic_help.png");
            helpIcon.GestureRecognizers.Add(CreateTap("HelpImageCommand"));
            titleGrid.Children.Add(helpIcon);

            NavigationPage.SetTitleView(this, titleGrid);

            // Page content
            var rootLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rootLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");

            // Filter
            var filterGrid = new Grid
            {
                Padding = new Thickness(10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            filterGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            filterGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            pkTimeFrom = CreateInputFrame(0, 0, CreateTimePicker("TimeFrom"));
            filterGrid.Children.Add(pkTimeFrom);

            pkTimeTo = CreateInputFrame(0, 1, CreateTimePicker("TimeEnd"));
            filterGrid.Children.Add(pkTimeTo);

            var dayBeforePicker = new DatePicker
            {
                FontSize = (double)GetStaticResource("FontSize12"),
                Format = "dd/MM/yyyy",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            dayBeforePicker.SetBinding(DatePicker.DateProperty, "DayBefore");
            dayBeforePicker.SetDynamicResource(DatePicker.TextColorProperty, "TextPrimaryColor");
            dayBeforePicker.Effects.Add(new BorderlessEffect());
            dpkDaybefore = CreateInputFrame(0, 2, dayBeforePicker);
            filterGrid.Children.Add(dpkDaybefore);

            var vehicleLayout = new StackLayout
            {
                Padding = new Thickness(5, 0, 5, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            vehicleLayout.GestureRecognizers.Add(CreateTap("SelectVehicleImageCommand"));

            var vehicleEntry = new Entry
            {
                FontSize = (double)GetStaticResource("FontSize12"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                InputTransparent = true,
                Placeholder = Translate("Common_Label_Grid_VehiclePlate"),
                VerticalOptions = LayoutOptions.Center
            };
            vehicleEntry.SetBinding(Entry.TextProperty, "VehicleSelected.PrivateCode");
            vehicleEntry.SetDynamicResource(Entry.TextColorProperty, "TextPrimaryColor");
            vehicleEntry.Effects.Add(new BorderlessEffect());
            vehicleLayout.Children.Add(vehicleEntry);

            var sortDownIcon = new IconView
            {
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15
            };
            sortDownIcon.SetDynamicResource(IconView.ForegroundProperty, "TextPrimaryColor");
            sortDownIcon.SetValue(IconView.SourceProperty, "ic_sortdown.png");
            vehicleLayout.Children.Add(sortDownIcon);

            cbVehicle = CreateInputFrame(1, 0, vehicleLayout);
            cbVehicle.Padding = new Thickness(0);
            Grid.SetColumnSpan(cbVehicle, 2);
            filterGrid.Children.Add(cbVehicle);

            var searchIcon = new IconView
            {
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            };
            searchIcon.SetDynamicResource(IconView.ForegroundProperty, "WhiteColor");
            searchIcon.SetValue(IconView.SourceProperty, "ic_search.png");

            btnSearch = new MaterialFrame
            {
                Padding = new Thickness(0),
                CornerRadius = 5f,
                HasShadow = false,
                HeightRequest = 35,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 35,
                Content = searchIcon
            };
            Grid.SetRow(btnSearch, 1);
            Grid.SetColumn(btnSearch, 2);
            btnSearch.SetBinding(VisualElement.IsVisibleProperty, "IsEnableButtonExcell");
            btnSearch.SetDynamicResource(MaterialFrame.LightThemeBackgroundColorProperty, "PrimaryColor");
            btnSearch.GestureRecognizers.Add(CreateTap("SearchCameraCommand"));
            filterGrid.Children.Add(btnSearch);

            rootLayout.Children.Add(filterGrid);

            // Total
            var totalLabel = new Label
            {
                Margin = new Thickness(10, 0, 0, 10),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            totalLabel.SetDynamicResource(Label.TextColorProperty, "TextPrimaryColor");
            var totalText = new FormattedString();
            totalText.Spans.Add(new Span { Text = Translate("Image_Lable_Totalnumberimages") });
            var totalSpan = new Span();
            totalSpan.SetBinding(Span.TextProperty, "Total");
            totalText.Spans.Add(totalSpan);
            totalLabel.FormattedText = totalText;
            rootLayout.Children.Add(totalLabel);

            // Image list
            var listGrid = new Grid();
            Grid.SetRow(listGrid, 1);

            listView = new SfListView
            {
                AutoFitMode = AutoFitMode.Height,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsScrollBarVisible = false,
                LoadMoreOption = LoadMoreOption.Manual,
                SelectionBackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            listView.SetBinding(SfListView.ItemsSourceProperty, new Binding("ListCameraImage", BindingMode.OneWay));
            listView.SetBinding(SfListView.LoadMoreCommandProperty, "LoadMoreItemsCommand");
            listView.SetBinding(SfListView.LoadMoreCommandParameterProperty, new Binding(".", source: listView));

            var itemTemplate = new DataTemplate();
            ((IDataTemplate)itemTemplate).LoadTemplate = new ItemTemplateLoader
            {
                parentValues = new object[] { itemTemplate, listView, listGrid, rootLayout, this },
                root = this
            }.LoadDataTemplate;
            listView.ItemTemplate = itemTemplate;

            var loadMoreTemplate = new DataTemplate();
            ((IDataTemplate)loadMoreTemplate).LoadTemplate = new LoadMoreTemplateLoader
            {
                parentValues = new object[] { loadMoreTemplate, listView, listGrid, rootLayout, this },
                root = this
            }.LoadDataTemplate;
            listView.LoadMoreTemplate = loadMoreTemplate;

            listGrid.Children.Add(listView);

            // Empty state
            var emptyLayout = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 10,
                VerticalOptions = LayoutOptions.Center
            };
            emptyLayout.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("ListCameraImage", converter: (IValueConverter)GetStaticResource("IsEmptyDataConverter")));

            var noPhotosImage = new SvgCachedImage
            {
                BackgroundColor = Color.Transparent,
                HeightRequest = 200,
                Source = ImageSource.FromFile("NoPhotos.svg"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 200
            };
            emptyLayout.Children.Add(noPhotosImage);

            var noDataLabel = new Label
            {
                Text = Translate("Common_Message_NoData"),
                VerticalTextAlignment = TextAlignment.Center
            };
            noDataLabel.SetDynamicResource(Label.TextColorProperty, "TextPrimaryColor");
            emptyLayout.Children.Add(noDataLabel);

            listGrid.Children.Add(emptyLayout);

            rootLayout.Children.Add(listGrid);

            Content = rootLayout;
        }
    }
}
