/*
 * Builds the hidden-vehicle page's whole visual tree in code rather than XAML. It creates a title
 * bar with close and add taps, a search row with a read-only vehicle selector and three round
 * buttons, a notification checkbox with a warning label, and a data grid that shares its row with
 * an empty-state panel. Every command and value is bound by path to the page's binding context.
 * Two converters on ListVehicleHide decide whether the grid or the empty panel shows.
 */
using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using BriviRel.Core.Helpers;
using BriviRel.Core.Views;
using BriviRel.Entities;
using BriviRel.Service;
using BriviRel.Utilities;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Prism.Navigation;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Buttons;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class VehicleHideListPage : ContentPage
    {
        /// <summary>
        /// Content is assigned only after the search frame and data grid are stored in the
        /// searchbar and dataGrid fields.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = (Color)Application.Current.Resources["WhiteColor"];

            // Navigation bar
            var titleGrid = new Grid
            {
                ColumnSpacing = 10,
                HeightRequest = 44,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(40) }
                }
            };

            var closeImage = new CachedImage
            {
                HeightRequest = 27,
                HorizontalOptions = LayoutOptions.Start,
                Source = "ic_close.png",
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
                HorizontalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                Text = "Danh sách xe đã ẩn",
                TextColor = (Color)Application.Current.Resources["WhiteColor"],
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(titleLabel, 1);
            titleGrid.Children.Add(titleLabel);

            var addIcon = new IconView
            {
                Foreground = (Color)Application.Current.Resources["WhiteColor"],
                HeightRequest = 17,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(addIcon, 2);
            addIcon.SetValue(IconView.SourceProperty, "ic_plus.png");
            var addTap = new TapGestureRecognizer();
            addTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddVehicleHideCommand");
            addIcon.GestureRecognizers.Add(addTap);
            titleGrid.Children.Add(addIcon);

            NavigationPage.SetTitleView(this, titleGrid);

            // Page content
            var mainGrid = new Grid
            {
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            // Search row
            var searchGrid = new Grid
            {
                Margin = new Thickness(10, 0, 10, 0),
                ColumnSpacing = 10,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            Grid.SetRow(searchGrid, 0);

            var searchFrame = new Frame
            {
                Margin = new Thickness(0, 5, 0, 5),
                Padding = new Thickness(5, 0, 10, 0),
                BorderColor = (Color)Application.Current.Resources["GrayColor2"],
                CornerRadius = 20,
                HasShadow = false,
                HeightRequest = 35,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(searchFrame, 0);
            var selectVehicleTap = new TapGestureRecognizer();
            selectVehicleTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectVehicleNoHideCommand");
            searchFrame.GestureRecognizers.Add(selectVehicleTap);

            var searchContentGrid = new Grid
            {
                ColumnSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            var vehicleEntry = new Entry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                InputTransparent = true,
                IsReadOnly = true,
                Placeholder = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "AlertConfig_Label_Select_Filter_Vehicle" }).ProvideValue(null),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(vehicleEntry, 0);
            vehicleEntry.SetBinding(Entry.TextProperty, "SelectedVehicle");
            vehicleEntry.Effects.Add(new BorderlessEffect());
            searchContentGrid.Children.Add(vehicleEntry);

            var sortDownIcon = new IconView
            {
                Foreground = (Color)Application.Current.Resources["GrayColor"],
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Center,
                InputTransparent = true,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            };
            Grid.SetColumn(sortDownIcon, 1);
            sortDownIcon.SetValue(IconView.SourceProperty, "ic_sortdown.png");
            searchContentGrid.Children.Add(sortDownIcon);

            searchFrame.Content = searchContentGrid;
            searchGrid.Children.Add(searchFrame);

            searchGrid.Children.Add(CreateRoundButton(1, "SearchVehicleHideCommand", "ic_search.png"));
            searchGrid.Children.Add(CreateRoundButton(2, "GotoFilterPageCommand", "ic_filter.png"));
            searchGrid.Children.Add(CreateRoundButton(3, "ExportToExcelCommand", "ic_excel.png"));

            mainGrid.Children.Add(searchGrid);

            // Debt notification options
            var optionStack = new StackLayout
            {
                Margin = new Thickness(10, 0, 10, 0)
            };
            Grid.SetRow(optionStack, 1);

            var hideNotificationCheckBox = new SfCheckBox
            {
                Text = "Tắt thông báo xe bị ẩn đến hạn phí"
            };
            hideNotificationCheckBox.SetBinding(ToggleButton.IsCheckedProperty, "IsHideNotificationDebtVehicle");
            optionStack.Children.Add(hideNotificationCheckBox);

            var warningDebtLabel = new Label
            {
                FontAttributes = FontAttributes.Italic,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = "Các phương tiện màu đỏ đang đến hạn đóng phí",
                TextColor = (Color)Application.Current.Resources["DangerousColor"]
            };
            warningDebtLabel.SetBinding(VisualElement.IsVisibleProperty, "IsShowWarningDebt");
            optionStack.Children.Add(warningDebtLabel);

            mainGrid.Children.Add(optionStack);

            // Hidden vehicle list
            var vehicleGrid = new SfDataGrid
            {
                Margin = new Thickness(5, 0, 5, 0),
                AllowDiagonalScrolling = true,
                AllowLoadMore = true,
                AllowResizingColumn = false,
                AutoGenerateColumns = false,
                ColumnSizer = ColumnSizer.Star,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ScrollingMode = ScrollingMode.PixelLine,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalOverScrollMode = VerticalOverScrollMode.None,
                GridStyle = new DefaultStyle
                {
                    GridCellBorderWidth = 2,
                    HeaderCellBorderWidth = 3
                }
            };
            Grid.SetRow(vehicleGrid, 2);
            vehicleGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("ListVehicleHide", converter: (IValueConverter)Application.Current.Resources["HasDataConverter"]));
            vehicleGrid.SetBinding(SfDataGrid.ItemsSourceProperty, "ListVehicleHide");

            vehicleGrid.Columns.Add(CreateTemplateColumn("PrivateCode", LoadPrivateCodeHeaderTemplate, LoadPrivateCodeCellTemplate));
            vehicleGrid.Columns.Add(CreateTemplateColumn("SumPourCount", LoadSumPourCountHeaderTemplate, LoadSumPourCountCellTemplate));
            vehicleGrid.Columns.Add(CreateTemplateColumn("DateSend", LoadDateSendHeaderTemplate, LoadDateSendCellTemplate));
            vehicleGrid.Columns.Add(CreateTemplateColumn("IsBGTForward", LoadBgtForwardHeaderTemplate, LoadBgtForwardCellTemplate));
            vehicleGrid.Columns.Add(CreateTemplateColumn("IsBGTForward", LoadSecondBgtForwardHeaderTemplate, LoadSecondBgtForwardCellTemplate));
            vehicleGrid.Columns.Add(CreateTemplateColumn("IsHiddenTranport", LoadHiddenTransportHeaderTemplate, LoadHiddenTransportCellTemplate));

            mainGrid.Children.Add(vehicleGrid);

            // Empty state
            var emptyStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 10,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(emptyStack, 2);
            emptyStack.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            emptyStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("ListVehicleHide", converter: (IValueConverter)Application.Current.Resources["IsEmptyDataConverter"]));

            var noItemImage = new SvgCachedImage
            {
                Margin = new Thickness(0),
                HeightRequest = 200,
                Source = "NoItem.svg",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 200
            };
            emptyStack.Children.Add(noItemImage);

            var noDataLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "Common_Message_NoData" }).ProvideValue(null)
            };
            noDataLabel.SetDynamicResource(Label.TextColorProperty, "TextPrimaryColor");
            emptyStack.Children.Add(noDataLabel);

            mainGrid.Children.Add(emptyStack);

            this.@this = this;
            searchbar = searchFrame;
            dataGrid = vehicleGrid;

            Content = mainGrid;
        }

        private PancakeView CreateRoundButton(int column, string commandPath, string iconSource)
        {
            // A corner radius of 18 on a 35-by-35 view makes the button round.
            var button = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = new CornerRadius(18),
                HeightRequest = 35,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 35
            };
            Grid.SetColumn(button, column);
            button.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");

            // A zero offset puts the blur evenly on all sides.
            var shadow = new DropShadow
            {
                BlurRadius = 2,
                Offset = new Point(0, 0)
            };
            shadow.SetDynamicResource(DropShadow.ColorProperty, "BlackColor");
            button.Shadow = shadow;

            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            button.GestureRecognizers.Add(tap);

            var icon = new IconView
            {
                Margin = new Thickness(6),
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            };
            // Dynamic resources follow later changes to the application's resource dictionary.
            icon.SetDynamicResource(IconView.ForegroundProperty, "WhiteColor");
            icon.SetValue(IconView.SourceProperty, iconSource);
            button.Content = icon;

            return button;
        }

        private static GridTemplateColumn CreateTemplateColumn(string mappingName, Func<object> loadHeaderTemplate, Func<object> loadCellTemplate)
        {
            // The DataTemplate calls the given delegate to build each header or cell view.
            return new GridTemplateColumn
            {
                ColumnSizer = ColumnSizer.Auto,
                MappingName = mappingName,
                TextAlignment = TextAlignment.Center,
                HeaderTemplate = new DataTemplate(loadHeaderTemplate),
                CellTemplate = new DataTemplate(loadCellTemplate)
            };
        }
    }
}
