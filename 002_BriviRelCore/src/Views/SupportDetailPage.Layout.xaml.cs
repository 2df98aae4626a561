/*
 * Builds the page in code: two panels, shown alternately by SelectedSupportCategory.IsLockVehicle.
 */
using System.Collections.Generic;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class SupportDetailPage : ContentPage
    {
        /// <summary>
        /// Both lists bind ListSupportDetail; only their item templates differ.
        /// </summary>
        private void InitializeComponent()
        {
            root = this;
            Resources = new ResourceDictionary
            {
                { "DateTimeViewConverter", new DateTimeViewConverter() }
            };

            var titleLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = (Color)Application.Current.Resources["WhiteColor"],
                VerticalOptions = LayoutOptions.Center
            };
            titleLabel.SetBinding(Label.TextProperty, "Title");
            Grid.SetColumn(titleLabel, 0);

            var titleGrid = new Grid
            {
                Margin = new Thickness(0, 0, 35, 0),
                ColumnSpacing = 10,
                HeightRequest = 44,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            titleGrid.Children.Add(titleLabel);
            NavigationPage.SetTitleView(this, titleGrid);

            var rootLayout = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["WhiteColor"],
                Spacing = 0
            };

            var categoryNameLabel = new Label
            {
                FontSize = 17,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            categoryNameLabel.SetBinding(Label.TextProperty, "SelectedSupportCategory.Name");

            var categoryNameLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            categoryNameLayout.Children.Add(categoryNameLabel);

            var categoryLayout = new StackLayout
            {
                Padding = new Thickness(10),
                BackgroundColor = Color.FromRgb(255, 228, 204),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            categoryLayout.Children.Add(categoryNameLayout);
            rootLayout.Children.Add(categoryLayout);

            var guideLayout = new StackLayout { Spacing = 0 };
            guideLayout.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("SelectedSupportCategory.IsLockVehicle",
                    converter: (IValueConverter)Application.Current.Resources["InvertBooleanConverter"]));

            var guideLabel = new Label
            {
                Padding = new Thickness(10),
                FontSize = 15,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = "Quý khách vui lòng kiểm tra theo hướng dẫn dưới đây. Nếu vẫn vẫn không thể khắc phục vui lòng gửi hỗ trợ cho chúng tôi",
                TextColor = (Color)Application.Current.Resources["DangerousColor"],
                VerticalOptions = LayoutOptions.Start
            };
            guideLayout.Children.Add(guideLabel);

            var supportDetailList = new SfListView
            {
                Padding = new Thickness(10, 0, 10, 0),
                AutoFitMode = AutoFitMode.DynamicHeight,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemSpacing = new Thickness(0, 0, 0, 15),
                SelectionBackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            supportDetailList.SetBinding(SfListView.ItemsSourceProperty, "ListSupportDetail");
            var supportDetailTemplateLoader = new SupportDetailTemplate { root = this };
            var supportDetailTemplate = new DataTemplate(supportDetailTemplateLoader.LoadDataTemplate);
            supportDetailTemplateLoader.parentValues = new object[] { supportDetailTemplate, supportDetailList, guideLayout, rootLayout, this };
            supportDetailList.ItemTemplate = supportDetailTemplate;
            guideLayout.Children.Add(supportDetailList);

            var guideButtonsLayout = new StackLayout
            {
                Padding = new Thickness(10, 0, 10, 10),
                Spacing = 0,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            var guideButtonsContainer = new StackLayout();
            guideButtonsContainer.Children.Add(new BoxView
            {
                Margin = new Thickness(-10, 0),
                StyleClass = new List<string> { "SlimLine" }
            });

            var guideButtons = new FlexLayout
            {
                AlignItems = FlexAlignItems.Center,
                Direction = FlexDirection.Row,
                JustifyContent = FlexJustify.SpaceEvenly
            };

            var doneButton = new Button
            {
                BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"],
                CornerRadius = 20,
                FontSize = 15,
                HeightRequest = 40,
                Text = "Đã xử lý",
                TextColor = (Color)Application.Current.Resources["WhiteColor"],
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 150
            };
            doneButton.SetBinding(Button.CommandProperty, "CloseRootPageCommand");
            guideButtons.Children.Add(doneButton);

            var createSupportButton = new Button
            {
                BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"],
                CornerRadius = 20,
                FontSize = 15,
                HeightRequest = 40,
                Text = "Tạo hỗ trợ",
                TextColor = (Color)Application.Current.Resources["WhiteColor"],
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 150
            };
            createSupportButton.SetBinding(Button.CommandProperty, "PushSupportRequestPageCommand");
            guideButtons.Children.Add(createSupportButton);

            guideButtonsContainer.Children.Add(guideButtons);
            guideButtonsLayout.Children.Add(guideButtonsContainer);
            guideLayout.Children.Add(guideButtonsLayout);
            rootLayout.Children.Add(guideLayout);

            var lockVehicleLayout = new StackLayout { Spacing = 0 };
            lockVehicleLayout.SetBinding(VisualElement.IsVisibleProperty, "SelectedSupportCategory.IsLockVehicle");

            var lockVehicleMessageLayout = new StackLayout
            {
                Padding = new Thickness(10),
                Spacing = 0
            };
            lockVehicleMessageLayout.Children.Add(new Label
            {
                FontSize = 15,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "Quý khách vui lòng chia sẻ nguyên nhân khóa xe để chúng tôi hỗ trợ quý khách tốt hơn!",
                VerticalOptions = LayoutOptions.Start
            });
            lockVehicleMessageLayout.Children.Add(new Label
            {
                FontSize = 15,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "Xin chân thành cảm ơn!",
                VerticalOptions = LayoutOptions.Start
            });
            lockVehicleLayout.Children.Add(lockVehicleMessageLayout);

            var lockVehicleList = new SfListView
            {
                Padding = new Thickness(10, 0, 10, 0),
                AutoFitMode = AutoFitMode.DynamicHeight,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemSpacing = new Thickness(0, 0, 0, 15),
                SelectionBackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            lockVehicleList.SetBinding(SfListView.ItemsSourceProperty, "ListSupportDetail");
            var lockVehicleTemplateLoader = new LockVehicleSupportDetailTemplate { root = this };
            var lockVehicleTemplate = new DataTemplate(lockVehicleTemplateLoader.LoadDataTemplate);
            lockVehicleTemplateLoader.parentValues = new object[] { lockVehicleTemplate, lockVehicleList, lockVehicleLayout, rootLayout, this };
            lockVehicleList.ItemTemplate = lockVehicleTemplate;
            lockVehicleLayout.Children.Add(lockVehicleList);

            var lockVehicleButtonsLayout = new StackLayout
            {
                Padding = new Thickness(10, 0, 10, 10),
                Spacing = 0,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            var lockVehicleButtonsContainer = new StackLayout();
            lockVehicleButtonsContainer.Children.Add(new BoxView
            {
                Margin = new Thickness(-10, 0),
                StyleClass = new List<string> { "SlimLine" }
            });

            var lockVehicleButtons = new FlexLayout
            {
                AlignItems = FlexAlignItems.Center,
                Direction = FlexDirection.Row,
                JustifyContent = FlexJustify.SpaceEvenly
            };

            var closeButton = new Button
            {
                BackgroundColor = (Color)Application.Current.Resources["WhiteColor"],
                BorderColor = (Color)Application.Current.Resources["GrayColor2"],
                BorderWidth = 1,
                CornerRadius = 20,
                FontSize = 15,
                HeightRequest = 40,
                Text = "Đóng",
                TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 150
            };
            closeButton.SetBinding(Button.CommandProperty, "CloseRootPageCommand");
            lockVehicleButtons.Children.Add(closeButton);

            var continueButton = new Button
            {
                BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"],
                CornerRadius = 20,
                FontSize = 15,
                HeightRequest = 40,
                Text = "Tiếp tục",
                TextColor = (Color)Application.Current.Resources["WhiteColor"],
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 150
            };
            continueButton.SetBinding(Button.CommandProperty, "PushSupportRequestPageCommand");
            lockVehicleButtons.Children.Add(continueButton);

            lockVehicleButtonsContainer.Children.Add(lockVehicleButtons);
            lockVehicleButtonsLayout.Children.Add(lockVehicleButtonsContainer);
            lockVehicleLayout.Children.Add(lockVehicleButtonsLayout);
            rootLayout.Children.Add(lockVehicleLayout);

            Content = rootLayout;
        }
    }
}
