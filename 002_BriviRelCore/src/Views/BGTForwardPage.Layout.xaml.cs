/*
 * Builds the BGTForward list page in code: a title bar with close and company buttons, a search
 * row, a vehicle list with an empty-state overlay, and a footer with an alert checkbox and close
 * button. Widgets bind by property name to the auto-wired view model, and list rows are built by
 * LoadDataTemplate.
 */
using BriviRel.Core.Behaviors;
using BriviRel.Core.Controls;
using BriviRel.Core.Converters;
using BriviRel.Core.Effects;
using BriviRel.Core.Extensions;
using BriviRel.Entities;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Prism.Behaviors;
using Prism.Mvvm;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PancakeView;

namespace BriviRel.Core.Views
{
    /// <summary>
    /// Trang danh sách chuyến BGTForward (Trung chuyển hàng hóa)
    /// </summary>
    public partial class BGTForwardPage : ContentPage
	{
		/// <summary>
		/// Data Template phần tử
		/// </summary>
		DataTemplate itemTemplate;

        /// <summary>
        /// Search box bound to SearchedText; each TextChanged event also runs SearchVehicleCommand.
        /// </summary>
        private Entry entrySearchVehicle;

        /// <summary>
        /// Vehicle list bound to ListBGTForward; the empty-state stack shares its grid cell and
        /// draws on top of it when visible.
        /// </summary>
        private SfListView listView;


        /// <summary>
        /// Khởi tạo giao diện trang
        /// </summary>
        private void InitializeComponent()
        {
            Title = Resource.BGTForward_Title_Main;
            SetValue(ViewModelLocator.AutowireViewModelProperty, true);
            BackgroundColor = Color.White;
            NavigationPage.SetBackButtonTitle(this, "");

            Resources.Add("BGTIsForwardConverter", new BGTIsForwardConverter());
            Resources.Add("BGTTranportTypeConverter", new BGTTranportTypeConverter());
            Resources.Add("BGTProvinceConverter", new BGTProvinceConverter());
            Resources.Add("BGTHasDataColorConverter", new BGTHasDataColorConverter());
            Resources.Add("BGTIsNullPayloadConverter", new BGTIsNullPayloadConverter());

            var titleGrid = new Grid
            {
                Padding = new Thickness(0, 0, 10, 0),
                ColumnSpacing = 10,
                HeightRequest = 44,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            var closeImage = new CachedImage
            {
                HeightRequest = 27,
                HorizontalOptions = LayoutOptions.Start,
                Source = "ic_close.png",
                VerticalOptions = LayoutOptions.Center
            };
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "CloseFormCommand");
            closeImage.GestureRecognizers.Add(closeTap);
            titleGrid.Children.Add(closeImage, 0, 0);

            var titleLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                LineBreakMode = Xamarin.Forms.LineBreakMode.MiddleTruncation,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center
            };
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title", source: this));
            titleGrid.Children.Add(titleLabel, 1, 0);

            var companyIcon = new IconView
            {
                HorizontalOptions = LayoutOptions.Center,
                StyleClass = new List<string> { "TopIconView" },
                VerticalOptions = LayoutOptions.Center
            };
            companyIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("UserInfo.CompanyType", converter: (IValueConverter)Application.Current.Resources["IsCompanyConverter"]));
            companyIcon.SetValue(IconView.SourceProperty, "ic_company.png");
            companyIcon.Behaviors.Add(new ViewTappedBehavior { AnimationType = AnimationType.Scale });
            var companyTap = new TapGestureRecognizer();
            companyTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectCompanyCommand");
            companyIcon.GestureRecognizers.Add(companyTap);
            titleGrid.Children.Add(companyIcon, 2, 0);

            NavigationPage.SetTitleView(this, titleGrid);

            var mainGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            var searchGrid = new Grid
            {
                Margin = new Thickness(10),
                ColumnSpacing = 5,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(.6, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(.4, GridUnitType.Star) }
                }
            };

            var searchBox = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = 20,
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.Center,
                Shadow = new DropShadow { BlurRadius = 3, Offset = new Point(0, 0), Color = Color.Black }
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

            entrySearchVehicle = new Entry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Placeholder = Resource.BGTForward_Placeholder_Find_Vehicle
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

            searchBox.Content = searchStack;
            searchGrid.Children.Add(searchBox, 0, 0);

            var typeStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            var typeFrame = new Frame
            {
                Padding = new Thickness(0),
                CornerRadius = 5,
                HasShadow = false,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.Center
            };
            typeFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            typeFrame.SetDynamicResource(Frame.BorderColorProperty, "GrayColor2");

            var typeGrid = new Grid
            {
                Padding = new Thickness(5, 0, 5, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            var typeComboBox = new SfComboBox
            {
                BorderColor = Color.Transparent,
                DisplayMemberPath = "Value",
                DropDownTextSize = 12,
                IsDropDownOpen = false,
                ShowBorder = false,
                ShowClearButton = false,
                TextSize = 12,
                Watermark = Resource.BGTForward_Placeholder_Is_BGTForward
            };
            typeComboBox.SetBinding(SfComboBox.DataSourceProperty, "ListBGTForwardType");
            typeComboBox.SetBinding(SfComboBox.SelectedItemProperty, "SelectedBGTForwardType");
            typeGrid.Children.Add(typeComboBox);

            typeFrame.Content = typeGrid;
            typeStack.Children.Add(typeFrame);
            searchGrid.Children.Add(typeStack, 1, 0);

            mainGrid.Children.Add(searchGrid, 0, 0);

            var listStack = new StackLayout { Margin = new Thickness(5, 0) };

            var vehicleLabel = new Label
            {
                Margin = new Thickness(10, 0),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                StyleClass = new List<string> { "BoldText" },
                Text = Resource.Common_Label_Vehicle,
                TextColor = Color.FromHex("#0D2D6C")
            };
            listStack.Children.Add(vehicleLabel);

            var listDivider = new BoxView { HeightRequest = 1 };
            listDivider.SetDynamicResource(VisualElement.BackgroundColorProperty, "GrayColor2");
            listStack.Children.Add(listDivider);

            var listGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            itemTemplate = new DataTemplate(LoadDataTemplate);

            listView = new SfListView
            {
                Margin = new Thickness(0),
                AutoFitMode = AutoFitMode.DynamicHeight,
                ItemSize = 60,
                ItemSpacing = new Thickness(0),
                SelectionBackgroundColor = Color.Transparent,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None,
                ItemTemplate = itemTemplate
            };
            listView.SetBinding(SfListView.ItemsSourceProperty, new Binding("ListBGTForward", BindingMode.TwoWay));
            listView.SetBinding(SfListView.TapCommandProperty, "SelectItemCommand");
            listGrid.Children.Add(listView);

            var emptyStack = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 10,
                VerticalOptions = LayoutOptions.Center
            };
            emptyStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("ListBGTForward", converter: (IValueConverter)Application.Current.Resources["IsEmptyDataConverter"]));
            emptyStack.Children.Add(new SvgCachedImage
            {
                HeightRequest = 200,
                Source = "NoItem.svg",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 200
            });
            emptyStack.Children.Add(new Label
            {
                Text = Resource.Common_Message_NoData,
                VerticalTextAlignment = TextAlignment.Center
            });
            listGrid.Children.Add(emptyStack);

            listStack.Children.Add(listGrid);
            mainGrid.Children.Add(listStack, 0, 1);

            var footerStack = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.End
            };

            var alertCheckBox = new SfCheckBox
            {
                Margin = new Thickness(10, 0),
                BorderWidth = 1,
                CornerRadius = 0,
                FontFamily = (OnPlatform<string>)Application.Current.Resources["myFontFamily"],
                FontSize = 12,
                LineBreakMode = Xamarin.Forms.LineBreakMode.WordWrap,
                Text = Resource.BGTForward_Label_Enable_Alert,
                TextColor = (Color)Application.Current.Resources["PrimaryColor"]
            };
            alertCheckBox.SetBinding(ToggleButton.IsCheckedProperty, "IsShowPageBGTForward");
            alertCheckBox.StateChanged += SfCheckBox_StateChanged;
            footerStack.Children.Add(alertCheckBox);

            var footerDivider = new BoxView { HeightRequest = 1 };
            footerDivider.SetDynamicResource(VisualElement.BackgroundColorProperty, "GrayColor2");
            footerStack.Children.Add(footerDivider);

            var closeButton = new Button
            {
                Margin = new Thickness(10),
                BackgroundColor = Color.White,
                BorderWidth = 1,
                CornerRadius = 20,
                FontSize = 13,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.Center,
                Text = Resource.Common_Button_Close,
                TextColor = Color.FromHex("#2F3542"),
                TextTransform = TextTransform.None,
                WidthRequest = 150
            };
            Grid.SetColumn(closeButton, 1);
            closeButton.SetDynamicResource(Button.BorderColorProperty, "GrayColor2");
            closeButton.SetBinding(Button.CommandProperty, "CloseFormCommand");
            footerStack.Children.Add(closeButton);

            mainGrid.Children.Add(footerStack, 0, 2);

            Content = mainGrid;
        }

        #region Public methods

        #region Event handler

        #endregion

        #endregion
    }
}
