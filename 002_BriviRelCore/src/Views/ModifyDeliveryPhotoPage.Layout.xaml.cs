/*
 * Builds the whole delivery-photo page in code: a bound title, a scrolling form with photo
 * capture, vehicle picker, delivery location and note, and a save bar pinned below it. Controls
 * reach the view model only through binding paths and commands; the view model is attached by the
 * autowire flag. Colours and font sizes come from FindResource.
 */
using System;
using System.Collections.Generic;
using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using Prism.Mvvm;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class ModifyDeliveryPhotoPage : ContentPage
    {
        private T FindResource<T>(string key)
        {
            // The page's own dictionary wins over the application's, so a page-level key can
            // override a shared one.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return (T)value;
            }
            // A key that is in neither dictionary makes the indexer throw, and a value of the
            // wrong type fails the cast.
            return (T)Application.Current.Resources[key];
        }

        private static Color LightGrayBackground => new Color(0.9529411792755127, 0.9529411792755127, 0.9529411792755127, 1d);

        /// <summary>
        /// All binding paths below resolve against the BindingContext that the autowired view model
        /// supplies.
        /// </summary>
        private void InitializeComponent()
        {
            root = this;
            SetValue(ViewModelLocator.AutowireViewModelProperty, true);
            BackgroundColor = FindResource<Color>("WhiteColor");

            // Title view
            var titleGrid = new Grid
            {
                Margin = new Thickness(0, 0, 55, 0),
                ColumnSpacing = 10,
                HeightRequest = 44,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            var titleLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = FindResource<Color>("WhiteColor"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(titleLabel, 0);
            titleLabel.SetBinding(Label.TextProperty, "Title");
            titleGrid.Children.Add(titleLabel);
            NavigationPage.SetTitleView(this, titleGrid);

            var rootGrid = new Grid
            {
                RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,Auto"),
                RowSpacing = 0
            };

            var scrollView = new ScrollView { Padding = new Thickness(10) };
            Grid.SetRow(scrollView, 0);

            var contentStack = new StackLayout { Spacing = 15 };

            // Photo section
            var photoSection = new StackLayout { Spacing = 10 };

            var photoHeaderBox = new StackLayout
            {
                Padding = new Thickness(10),
                BackgroundColor = LightGrayBackground
            };
            Grid.SetRow(photoHeaderBox, 0);
            var photoHeaderText = new FormattedString();
            photoHeaderText.Spans.Add(new Span { Text = "Chụp ít nhất 2 ảnh (tối đa 3 ảnh) " });
            photoHeaderText.Spans.Add(new Span { Text = "*", TextColor = FindResource<Color>("DangerousColor") });
            photoHeaderBox.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                FormattedText = photoHeaderText
            });
            photoSection.Children.Add(photoHeaderBox);

            photoSection.Children.Add(new Label
            {
                FontAttributes = FontAttributes.Italic,
                FontFamily = "Bold-Italic",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = "Vui lòng chụp ảnh biên bản giao hàng và người nhận",
                TextColor = FindResource<Color>("PrimaryColor")
            });

            var photoGrid = new Grid
            {
                ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,*"),
                HeightRequest = 120,
                RowSpacing = 10
            };

            var addPhotoFrame = new Frame
            {
                BackgroundColor = new Color(0.8078431487083435, 0.8392156958580017, 0.8784313797950745, 1d),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                WidthRequest = 80
            };
            Grid.SetColumn(addPhotoFrame, 0);
            addPhotoFrame.SetBinding(IsVisibleProperty, "IsShowSelectImageBtn");
            var selectImageTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            selectImageTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectImageCommand", source: this));
            selectImageTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            addPhotoFrame.GestureRecognizers.Add(selectImageTap);
            var addPhotoIcon = new IconView
            {
                Foreground = FindResource<Color>("TextPrimaryColor"),
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 40
            };
            addPhotoIcon.SetValue(IconView.SourceProperty, "ic_addcamera.png");
            addPhotoFrame.Content = addPhotoIcon;
            photoGrid.Children.Add(addPhotoFrame);

            var photoList = new SfListView
            {
                AutoFitMode = AutoFitMode.DynamicHeight,
                HeightRequest = 120,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemSpacing = new Thickness(0, 0, 10, 0),
                Orientation = Orientation.Horizontal,
                SelectionBackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(photoList, 1);
            photoList.SetBinding(SfListView.ItemsSourceProperty, "ListPhotoPath");
            var photoTemplateLoader = new PhotoCellTemplate { root = this };
            var photoTemplate = new DataTemplate(photoTemplateLoader.LoadDataTemplate);
            photoTemplateLoader.parentValues = new object[] { photoTemplate, photoList, photoGrid, photoSection, contentStack, scrollView, rootGrid, this };
            photoList.ItemTemplate = photoTemplate;
            photoGrid.Children.Add(photoList);
            photoSection.Children.Add(photoGrid);
            contentStack.Children.Add(photoSection);

            // Details section
            var detailsSection = new StackLayout { Spacing = 15 };

            // Vehicle
            var vehicleSection = new StackLayout { Spacing = 5, VerticalOptions = LayoutOptions.Start };
            var vehicleHeaderText = new FormattedString();
            vehicleHeaderText.Spans.Add(new Span { Text = "Chọn phương tiện " });
            vehicleHeaderText.Spans.Add(new Span { Text = "*", TextColor = FindResource<Color>("DangerousColor") });
            vehicleSection.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                FormattedText = vehicleHeaderText
            });

            var vehicleFrame = new Frame
            {
                Padding = new Thickness(10, 0),
                BorderColor = FindResource<Color>("GrayColor2"),
                CornerRadius = 20f,
                HasShadow = false,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(vehicleFrame, 1);
            var selectVehicleTap = new TapGestureRecognizer();
            selectVehicleTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectVehicleCommand");
            vehicleFrame.GestureRecognizers.Add(selectVehicleTap);

            var vehicleGrid = new Grid
            {
                ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,Auto")
            };
            var vehicleEntry = new Entry
            {
                FontSize = FindResource<double>("FontSize13"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                InputTransparent = true,
                Placeholder = "Chọn phương tiện",
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(vehicleEntry, 0);
            vehicleEntry.SetBinding(Entry.TextProperty, "SelectedVehicle.PrivateCode");
            vehicleEntry.Effects.Add(new BorderlessEffect());
            vehicleGrid.Children.Add(vehicleEntry);
            var vehicleDropIcon = new IconView
            {
                Foreground = FindResource<Color>("TextPrimaryColor"),
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 20
            };
            Grid.SetColumn(vehicleDropIcon, 1);
            vehicleDropIcon.SetValue(IconView.SourceProperty, "ic_sortdown.png");
            vehicleGrid.Children.Add(vehicleDropIcon);
            vehicleFrame.Content = vehicleGrid;
            vehicleSection.Children.Add(vehicleFrame);
            detailsSection.Children.Add(vehicleSection);

            // Delivery location
            var locationSection = new StackLayout { Spacing = 10, VerticalOptions = LayoutOptions.Start };
            var locationHeaderText = new FormattedString();
            locationHeaderText.Spans.Add(new Span { Text = "Địa điểm giao hàng " });
            locationHeaderText.Spans.Add(new Span { Text = "*", TextColor = FindResource<Color>("DangerousColor") });
            locationSection.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                FormattedText = locationHeaderText
            });

            var addressBox = new StackLayout
            {
                Padding = new Thickness(10),
                BackgroundColor = LightGrayBackground
            };
            Grid.SetRow(addressBox, 0);
            var addressLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            addressLabel.SetBinding(Label.TextProperty, "SelectedLocation.Address");
            addressBox.Children.Add(addressLabel);
            locationSection.Children.Add(addressBox);

            var locationButtons = new Grid
            {
                ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,*"),
                ColumnSpacing = 10
            };
            var companyPointFrame = CreateLocationButton("SelectDeliveryOnCompanyPointCommand", "ic_handing.png", "Chọn điểm công ty");
            Grid.SetColumn(companyPointFrame, 0);
            locationButtons.Children.Add(companyPointFrame);
            var mapFrame = CreateLocationButton("SelectDeliveryOnMapCommand", "ic_coordinates.png", "Nhập từ bản đồ");
            Grid.SetColumn(mapFrame, 1);
            locationButtons.Children.Add(mapFrame);
            locationSection.Children.Add(locationButtons);

            var atPointLabel = new Label
            {
                FontAttributes = FontAttributes.Italic,
                FontFamily = "Bold-Italic",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = "Bạn đang ở đúng điểm giao hàng",
                TextColor = FindResource<Color>("GreenColor")
            };
            atPointLabel.SetBinding(IsVisibleProperty, "IsAtDeliveryPoint");
            locationSection.Children.Add(atPointLabel);

            var notAtPointLabel = new Label
            {
                FontAttributes = FontAttributes.Italic,
                FontFamily = "Bold-Italic",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = "Bạn đang không ở đúng điểm giao hàng",
                TextColor = FindResource<Color>("DangerousColor")
            };
            notAtPointLabel.SetBinding(IsVisibleProperty, new Binding("IsAtDeliveryPoint", converter: FindResource<IValueConverter>("InvertBooleanConverter")));
            locationSection.Children.Add(notAtPointLabel);
            detailsSection.Children.Add(locationSection);

            // Note
            var noteSection = new StackLayout { Spacing = 5, VerticalOptions = LayoutOptions.Start };
            var noteHeaderText = new FormattedString();
            noteHeaderText.Spans.Add(new Span { Text = "Ghi chú" });
            noteSection.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                FormattedText = noteHeaderText
            });

            var noteFrame = new Frame
            {
                Padding = new Thickness(10, 0),
                BorderColor = FindResource<Color>("GrayColor2"),
                CornerRadius = 20f,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(noteFrame, 1);
            var noteGrid = new Grid
            {
                ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*")
            };
            var noteEditor = new Editor
            {
                FontSize = FindResource<double>("FontSize13"),
                HeightRequest = 150,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                MaxLength = 500,
                Placeholder = "Nhập ghi chú",
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            noteEditor.SetBinding(Editor.TextProperty, "Note");
            noteEditor.Effects.Add(new BorderlessEffect());
            noteGrid.Children.Add(noteEditor);
            noteFrame.Content = noteGrid;
            noteSection.Children.Add(noteFrame);
            detailsSection.Children.Add(noteSection);

            contentStack.Children.Add(detailsSection);
            scrollView.Content = contentStack;
            rootGrid.Children.Add(scrollView);

            // Bottom bar
            var bottomBar = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(bottomBar, 1);
            bottomBar.Children.Add(new BoxView { StyleClass = new List<string> { "SlimLine" } });

            var buttonGrid = new Grid
            {
                Padding = new Thickness(10),
                ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*")
            };
            var saveButton = new Button
            {
                BackgroundColor = FindResource<Color>("PrimaryColor"),
                CornerRadius = 20,
                FontSize = 14,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = "Lưu ảnh giao hàng",
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(saveButton, 0);
            saveButton.SetBinding(Button.CommandProperty, "SaveDeliveryPhotoCommand");
            buttonGrid.Children.Add(saveButton);
            bottomBar.Children.Add(buttonGrid);
            rootGrid.Children.Add(bottomBar);

            Content = rootGrid;
        }

        private Frame CreateLocationButton(string commandPath, string iconSource, string text)
        {
            var frame = new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = FindResource<Color>("PrimaryColor"),
                BorderColor = FindResource<Color>("GrayColor2"),
                CornerRadius = 20f,
                HasShadow = false,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var tap = new TapGestureRecognizer();
            // The path is resolved against the frame's inherited BindingContext, so it names a
            // command on the view model.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            frame.GestureRecognizers.Add(tap);

            // Two Auto columns inside a centred grid keep the icon and text together in the middle
            // of the button.
            var grid = new Grid
            {
                ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto"),
                ColumnSpacing = 10,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            var icon = new IconView
            {
                Foreground = FindResource<Color>("WhiteColor"),
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 20
            };
            Grid.SetColumn(icon, 0);
            icon.SetValue(IconView.SourceProperty, iconSource);
            grid.Children.Add(icon);

            var label = new Label
            {
                Text = text,
                TextColor = FindResource<Color>("WhiteColor"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(label, 1);
            grid.Children.Add(label);

            frame.Content = grid;
            return frame;
        }
    }
}
