/*
 * Builds the support request page's visual tree in code and binds each control to properties and
 * commands on the page's binding context. InitializeComponent registers the page in a name scope
 * and sets the navigation title view. It then assembles a category banner, warnings, a scrollable
 * six-row form and a footer holding the send button. The static helpers produce the repeated
 * pieces: resource lookups, labels ending in a red asterisk, bordered input frames and grids that
 * each fill one form row.
 */
using System;
using System.Collections.Generic;
using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using BriviRel.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class SupportRequestPage : ContentPage
    {
        /// <summary>
        /// The category banner and the plate-change warnings both sit in row 0 of the content grid.
        /// Their visibility binds to SelectedSupportCategory.IsChangePlate, the banner's through an
        /// inverting converter, so only one of them shows at a time.
        /// </summary>
        private void InitializeComponent()
        {
            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("root", this);
            if (StyleId == null)
            {
                StyleId = "root";
            }
            root = this;

            // Navigation bar title
            var titleLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = GetResource<Color>("WhiteColor"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(titleLabel, 0);
            titleLabel.SetBinding(Label.TextProperty, "Title");

            var titleGrid = new Grid
            {
                Padding = new Thickness(40, 0, 40, 0),
                ColumnSpacing = 10,
                HeightRequest = 44,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            titleGrid.Children.Add(titleLabel);
            NavigationPage.SetTitleView(this, titleGrid);

            // Selected category banner
            var categoryNameLabel = new Label
            {
                FontSize = 17,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            categoryNameLabel.SetBinding(Label.TextProperty, "SelectedSupportCategory.Name");

            var categoryBanner = new StackLayout
            {
                Margin = new Thickness(-10, 0, -10, 0),
                Padding = 10,
                BackgroundColor = Color.FromRgb(255, 228, 204),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Children =
                {
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        Orientation = StackOrientation.Horizontal,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Children = { categoryNameLabel }
                    }
                }
            };
            Grid.SetRow(categoryBanner, 0);
            categoryBanner.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("SelectedSupportCategory.IsChangePlate", converter: GetResource<IValueConverter>("InvertBooleanConverter")));

            // Plate change warnings
            var changePlateWarning = new StackLayout
            {
                Margin = new Thickness(-10, 0, -10, 0),
                Padding = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 5,
                VerticalOptions = LayoutOptions.Start,
                Children =
                {
                    new Label
                    {
                        FontSize = 15,
                        HorizontalTextAlignment = TextAlignment.Start,
                        Text = "Đổi biển sẽ làm thay đổi dữ liệu của phương tiện được chọn, quý khách cần lưu ý trước khi đổi biển",
                        TextColor = GetResource<Color>("DangerousColor")
                    },
                    new Label
                    {
                        FontSize = 15,
                        HorizontalTextAlignment = TextAlignment.Start,
                        Text = "Phương tiện mất tín hiệu hoặc nợ phí không thể đổi biển",
                        TextColor = GetResource<Color>("DangerousColor")
                    }
                }
            };
            Grid.SetRow(changePlateWarning, 0);
            changePlateWarning.SetBinding(VisualElement.IsVisibleProperty, "SelectedSupportCategory.IsChangePlate");

            // User warning
            var warningLabel = new Label
            {
                FontSize = 15,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = GetResource<Color>("DangerousColor")
            };
            Grid.SetRow(warningLabel, 1);
            warningLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("WarningUserText", converter: GetResource<IValueConverter>("HasDataConverter")));
            warningLabel.SetBinding(Label.TextProperty, "WarningUserText");

            // Vehicle selection
            var vehicleEntry = new Entry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                InputTransparent = true,
                Placeholder = "Chọn phương tiện",
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(vehicleEntry, 0);
            vehicleEntry.SetBinding(Entry.TextProperty, "ListSelectedVehiclePrivateCode");
            vehicleEntry.Effects.Add(new BorderlessEffect());

            var sortIcon = new IconView
            {
                Foreground = GetResource<Color>("BlackColor"),
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15
            };
            Grid.SetColumn(sortIcon, 1);
            sortIcon.SetValue(IconView.SourceProperty, "ic_sortdown.png");

            var vehicleGrid = new Grid { ColumnSpacing = 0 };
            vehicleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            vehicleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            vehicleGrid.Children.Add(vehicleEntry);
            vehicleGrid.Children.Add(sortIcon);

            var vehicleFrame = CreateInputFrame(new Thickness(5, 0, 7, 0), 36, vehicleGrid);
            var vehicleTap = new TapGestureRecognizer();
            vehicleTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectSupportVehicleCommand");
            vehicleFrame.GestureRecognizers.Add(vehicleTap);

            var vehicleRow = CreateFieldRow(0, new Thickness(0, 15, 0, 7.5), CreateRequiredLabel("Chọn phương tiện "), vehicleFrame);

            // New plate
            var plateEntry = CreateEntry("Nhập biển kiểm soát mới", 20, "VehiclePlateReplace");
            var plateRow = CreateFieldRow(1, new Thickness(0, 7.5), CreateRequiredLabel("Nhập biển kiểm soát mới "),
                CreateInputFrame(new Thickness(5, 0, 0, 0), 36, CreateSingleColumnGrid(plateEntry)));
            plateRow.SetBinding(VisualElement.IsVisibleProperty, "SelectedSupportCategory.IsChangePlate");

            // Full name
            var fullNameEntry = CreateEntry("Nhập họ tên", 100, "FullName");
            var fullNameRow = CreateFieldRow(2, new Thickness(0, 7.5), CreateRequiredLabel("Họ tên "),
                CreateInputFrame(new Thickness(5, 0, 0, 0), 36, CreateSingleColumnGrid(fullNameEntry)));

            // Phone number
            var phoneEntry = CreateEntry("Nhập số điện thoại", 20, "PhoneNumber");
            phoneEntry.Keyboard = Keyboard.Telephone;
            var phoneRow = CreateFieldRow(3, new Thickness(0, 7.5), CreateRequiredLabel("Số điện thoại "),
                CreateInputFrame(new Thickness(5, 0, 0, 0), 36, CreateSingleColumnGrid(phoneEntry)));

            // Note
            var noteEditor = new Editor
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                MaxLength = 1000,
                Placeholder = "Nhập ghi chú"
            };
            noteEditor.SetBinding(Editor.TextProperty, "Description");
            noteEditor.Effects.Add(new BorderlessEffect());
            var noteRow = CreateFieldRow(4, new Thickness(0, 7.5), CreateRequiredLabel("Ghi chú "),
                CreateInputFrame(new Thickness(5, 0, 0, 0), 150, CreateSingleColumnGrid(noteEditor)));

            // Images
            var cameraIcon = new IconView
            {
                Foreground = GetResource<Color>("BlackColor"),
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15
            };
            cameraIcon.SetValue(IconView.SourceProperty, "ic_camera.png");

            var imageCountText = new FormattedString();
            imageCountText.Spans.Add(new Span { Text = "Thêm hình ảnh " });
            var imageCountSpan = new Span();
            imageCountSpan.SetBinding(Span.TextProperty, "CurrentCountImage");
            imageCountText.Spans.Add(imageCountSpan);
            imageCountText.Spans.Add(new Span { Text = "/3" });

            var imageCountLabel = new Label
            {
                FontSize = 15,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                FormattedText = imageCountText
            };

            var selectImageFrame = new Frame
            {
                Padding = new Thickness(5, 0, 0, 0),
                BackgroundColor = Color.FromRgb(224, 244, 255),
                BorderColor = Color.FromRgb(150, 217, 255),
                HasShadow = false,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 180,
                Content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 10,
                    Children = { cameraIcon, imageCountLabel }
                }
            };
            var selectImageTap = new TapGestureRecognizer();
            selectImageTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectImageCommand");
            selectImageFrame.GestureRecognizers.Add(selectImageTap);

            var photoLayout = new FlexLayout
            {
                Padding = new Thickness(0),
                AlignContent = FlexAlignContent.Center,
                AlignItems = FlexAlignItems.Center,
                Direction = FlexDirection.Row,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Wrap = FlexWrap.Wrap
            };
            photoLayout.SetBinding(BindableLayout.ItemsSourceProperty, "ListPhotoPath");
            var photoTemplate = new PhotoTemplateLoader { root = this };
            BindableLayout.SetItemTemplate(photoLayout, new DataTemplate(photoTemplate.LoadDataTemplate));

            var imageRow = CreateFieldRow(5, new Thickness(0, 7.5, 0, 10), selectImageFrame, photoLayout);

            // Scrollable form
            var formGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Children = { vehicleRow, plateRow, fullNameRow, phoneRow, noteRow, imageRow }
            };

            var formScroll = new ScrollView { Content = formGrid };
            Grid.SetRow(formScroll, 2);

            var contentGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                },
                Children = { categoryBanner, changePlateWarning, warningLabel, formScroll }
            };

            var contentStack = new StackLayout
            {
                Padding = new Thickness(10, 0, 10, 0),
                BackgroundColor = GetResource<Color>("WhiteColor"),
                Spacing = 0,
                Children = { contentGrid }
            };
            Grid.SetRow(contentStack, 0);

            // Send button
            var sendButton = new Button
            {
                BackgroundColor = GetResource<Color>("PrimaryColor"),
                CornerRadius = 20,
                FontSize = GetResource<double>("FontSize14"),
                HeightRequest = 40,
                Text = "Gửi hỗ trợ",
                TextColor = GetResource<Color>("WhiteColor"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 150
            };
            sendButton.SetBinding(Button.CommandProperty, "SendSupportRequestCommand");

            var separator = new BoxView
            {
                Margin = new Thickness(-10, 0),
                StyleClass = new List<string> { "SlimLine" }
            };

            var footer = new StackLayout
            {
                Padding = 10,
                BackgroundColor = GetResource<Color>("WhiteColor"),
                Spacing = 0,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Children =
                {
                    new StackLayout
                    {
                        Children =
                        {
                            separator,
                            new FlexLayout
                            {
                                AlignItems = FlexAlignItems.Center,
                                Direction = FlexDirection.Row,
                                JustifyContent = FlexJustify.SpaceEvenly,
                                Children = { sendButton }
                            }
                        }
                    }
                }
            };
            Grid.SetRow(footer, 1);

            var mainGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Children = { contentStack, footer }
            };

            Content = new StackLayout
            {
                BackgroundColor = Color.FromRgb(224, 224, 224),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { mainGrid }
            };
        }

        private static T GetResource<T>(string key)
        {
            // The looked-up value is cast to T, so a resource whose type differs from T throws
            // InvalidCastException.
            return (T)Application.Current.Resources[key];
        }

        private static Label CreateRequiredLabel(string text)
        {
            var formattedText = new FormattedString();
            formattedText.Spans.Add(new Span { Text = text });
            formattedText.Spans.Add(new Span { Text = "*", TextColor = GetResource<Color>("DangerousColor") });

            return new Label
            {
                FontSize = 15,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                FormattedText = formattedText
            };
        }

        private static Frame CreateInputFrame(Thickness padding, double height, View content)
        {
            return new Frame
            {
                Padding = padding,
                BorderColor = GetResource<Color>("GrayColor2"),
                CornerRadius = 6,
                HasShadow = false,
                HeightRequest = height,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 36,
                Content = content
            };
        }

        private static Grid CreateSingleColumnGrid(View child)
        {
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.Children.Add(child);
            return grid;
        }

        private static Entry CreateEntry(string placeholder, int maxLength, string textPath)
        {
            var entry = new Entry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                MaxLength = maxLength,
                Placeholder = placeholder,
                VerticalOptions = LayoutOptions.Center
            };
            entry.SetBinding(Entry.TextProperty, textPath);
            entry.Effects.Add(new BorderlessEffect());
            return entry;
        }

        private static Grid CreateFieldRow(int row, Thickness padding, params View[] children)
        {
            var column = new StackLayout { Spacing = 10 };
            Grid.SetColumn(column, 0);
            foreach (var child in children)
            {
                column.Children.Add(child);
            }

            var grid = new Grid
            {
                Padding = padding,
                ColumnSpacing = 10
            };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // The row index is attached to the returned grid and takes effect only once that grid
            // is added to a parent Grid, such as the form grid with its six Auto rows for indices
            // 0 to 5.
            Grid.SetRow(grid, row);
            grid.Children.Add(column);
            return grid;
        }
    }
}
