/*
 * Builds the camera-monitoring page in code, with a title bar, a vehicle picker, bound stream
 * tiles, controls and an empty state.
 */
using System;
using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using BriviRel.Core.Helpers;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class MonitorVideoListPage : ContentPage
    {
        /// <summary>
        /// Resource lookups fall back to the application resources when the page dictionary lacks
        /// the key.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "CameraChanelNameConverter", new CameraChanelNameConverter() },
                { "CameraPlayStopIconConverter", new CameraPlayStopIconConverter() }
            };

            object Resource(string key) =>
                Resources.TryGetValue(key, out var value) ? value : Application.Current.Resources[key];

            string Translate(string key) =>
                (string)((IMarkupExtension)new TranslateResourceExtension { Text = key }).ProvideValue(null);

            TapGestureRecognizer CreateTap(string commandPath, EventHandler tapped = null)
            {
                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
                if (tapped != null)
                {
                    tap.Tapped += tapped;
                }
                return tap;
            }

            IconView CreateControlIcon(string commandPath, EventHandler tapped = null)
            {
                var icon = new IconView
                {
                    Foreground = (Color)Resource("WhiteColor"),
                    HeightRequest = 20,
                    WidthRequest = 20
                };
                icon.GestureRecognizers.Add(CreateTap(commandPath, tapped));
                return icon;
            }

            IconView CreatePlayStopIcon()
            {
                var icon = CreateControlIcon("TogglePlayStopCommand");
                icon.SetBinding(IconView.SourceProperty,
                    new Binding("SelectedItem.IsPlaying", converter: (IValueConverter)Resource("CameraPlayStopIconConverter")));
                return icon;
            }

            IconView CreateVolumeIcon()
            {
                var icon = CreateControlIcon("ToggleVolumeCommand");
                icon.SetBinding(IconView.SourceProperty, "SelectedItem.IconVolume");
                return icon;
            }

            IconView CreateFixedIcon(string source, string commandPath, EventHandler tapped = null)
            {
                var icon = CreateControlIcon(commandPath, tapped);
                icon.SetValue(IconView.SourceProperty, source);
                return icon;
            }

            Label CreateInfoLabel(string path)
            {
                var label = new Label
                {
                    FontSize = 15,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start
                };
                label.SetBinding(Label.TextProperty, path);
                return label;
            }

            StackLayout CreateInfoRow(string iconSource, Label label)
            {
                var row = new StackLayout { Orientation = StackOrientation.Horizontal };
                row.Children.Add(new CachedImage { HeightRequest = 20, Source = iconSource, WidthRequest = 20 });
                row.Children.Add(label);
                return row;
            }

            BackgroundColor = (Color)Resource("WhiteColor");
            SizeChanged += Page_SizeChanged;

            // Navigation bar
            var titleGrid = new Grid
            {
                Margin = new Thickness(0, 0, 15, 0),
                ColumnSpacing = 10,
                HeightRequest = 44,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var closePageImage = new CachedImage
            {
                HeightRequest = 27,
                HorizontalOptions = LayoutOptions.Start,
                Source = "ic_close.png",
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(closePageImage, 0);
            closePageImage.GestureRecognizers.Add(CreateTap("ClosePageCommand"));
            titleGrid.Children.Add(closePageImage);

            var titleLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = (Color)Resource("WhiteColor"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(titleLabel, 1);
            titleLabel.SetBinding(Label.TextProperty, "Title");
            titleGrid.Children.Add(titleLabel);

            var addCameraImage = new CachedImage
            {
                HeightRequest = 17,
                Source = "ic_add_camera.png",
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(addCameraImage, 2);
            addCameraImage.GestureRecognizers.Add(CreateTap("PushMonitorVideoAddPageCommand"));
            titleGrid.Children.Add(addCameraImage);

            NavigationPage.SetTitleView(this, titleGrid);

            // Page content
            var contentGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var mainGrid = new Grid
            {
                BackgroundColor = (Color)Resource("WhiteColor"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(mainGrid, 0);
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Vehicle search bar
            var searchFrame = new Frame
            {
                Margin = new Thickness(10, 5, 10, 5),
                Padding = new Thickness(5, 0, 10, 0),
                BorderColor = (Color)Resource("GrayColor2"),
                CornerRadius = 20,
                HasShadow = false,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 40
            };
            Grid.SetRow(searchFrame, 0);
            searchFrame.GestureRecognizers.Add(CreateTap("SelectVehicleCameraCommand"));

            var searchGrid = new Grid { ColumnSpacing = 0 };
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var searchEntry = new Entry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                InputTransparent = true,
                IsReadOnly = true,
                Placeholder = Translate("Camera_Placeholder_Quickselect"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(searchEntry, 0);
            searchEntry.SetBinding(Entry.TextProperty, "SelectedVehicles");
            searchEntry.Effects.Add(new BorderlessEffect());
            searchGrid.Children.Add(searchEntry);

            var searchIcon = new IconView
            {
                Foreground = (Color)Resource("PrimaryColor"),
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Center,
                InputTransparent = true,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            };
            Grid.SetColumn(searchIcon, 1);
            searchIcon.SetValue(IconView.SourceProperty, "ic_search.png");
            searchGrid.Children.Add(searchIcon);

            searchFrame.Content = searchGrid;
            mainGrid.Children.Add(searchFrame);

            // Camera streams
            var mediaStack = new StackLayout { BackgroundColor = (Color)Resource("WhiteColor") };
            Grid.SetRow(mediaStack, 1);

            var listFlex = new FlexLayout
            {
                AlignContent = FlexAlignContent.Start,
                Direction = FlexDirection.Row,
                JustifyContent = FlexJustify.SpaceBetween,
                VerticalOptions = LayoutOptions.Start,
                Wrap = FlexWrap.Wrap
            };
            listFlex.SetBinding(BindableLayout.ItemsSourceProperty, "ItemsSource");

            var itemTemplateLoader = new PlayerItemTemplate();
            var itemTemplate = new DataTemplate(itemTemplateLoader.LoadDataTemplate);
            itemTemplateLoader.parentValues = new object[] { itemTemplate, listFlex, mediaStack, mainGrid, contentGrid, this };
            itemTemplateLoader.root = this;
            BindableLayout.SetItemTemplate(listFlex, itemTemplate);

            mediaStack.Children.Add(listFlex);
            mainGrid.Children.Add(mediaStack);

            // Selected stream info
            var infoStack = new StackLayout
            {
                BackgroundColor = Color.White,
                HeightRequest = 170,
                Spacing = 0,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(infoStack, 2);

            var controlBar = new StackLayout
            {
                Padding = new Thickness(10),
                BackgroundColor = Color.FromRgb(47, 53, 66)
            };
            controlBar.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("ItemsSource", converter: (IValueConverter)Resource("HasDataConverter")));

            var controlFlex = new FlexLayout
            {
                Padding = new Thickness(0),
                AlignItems = FlexAlignItems.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                JustifyContent = FlexJustify.SpaceAround,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(controlFlex, 0);
            controlFlex.Children.Add(CreatePlayStopIcon());
            controlFlex.Children.Add(CreateVolumeIcon());
            controlFlex.Children.Add(CreateFixedIcon("ic_camera.png", "TakeScreenShotCommand"));
            controlFlex.Children.Add(CreateFixedIcon("ic_fullscreen.png", "FullScreenCommand"));
            controlFlex.Children.Add(CreateFixedIcon("ic_rotation.png", "RotateCameraCommand"));
            controlFlex.Children.Add(CreateFixedIcon("ic_close.png", "CloseCameraCommand"));
            controlBar.Children.Add(controlFlex);
            infoStack.Children.Add(controlBar);

            var detailStack = new StackLayout
            {
                Padding = new Thickness(10),
                Spacing = 10
            };
            detailStack.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("ItemsSource", converter: (IValueConverter)Resource("HasDataConverter")));

            var vehicleChannelRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10
            };

            var plateLabel = new Label { FontSize = 15 };
            plateLabel.SetBinding(Label.TextProperty, "SelectedItem.VehiclePlate");
            vehicleChannelRow.Children.Add(CreateInfoRow("car_blue.png", plateLabel));
            vehicleChannelRow.Children.Add(CreateInfoRow("ic_greencamera.png", CreateInfoLabel("SelectedItem.ChannelName")));
            detailStack.Children.Add(vehicleChannelRow);

            detailStack.Children.Add(CreateInfoRow("ic_blueclock.png", CreateInfoLabel("SelectedItem.CurrentTime")));
            detailStack.Children.Add(CreateInfoRow("ic_redlocation.png", CreateInfoLabel("SelectedItem.CurrentAddress")));

            infoStack.Children.Add(detailStack);
            mainGrid.Children.Add(infoStack);

            // Empty state
            var emptyStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(emptyStack, 1);
            Grid.SetRowSpan(emptyStack, 2);
            emptyStack.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("ItemsSource", converter: (IValueConverter)Resource("IsEmptyDataConverter")));

            emptyStack.Children.Add(new SvgCachedImage
            {
                Margin = new Thickness(0),
                HeightRequest = 200,
                Source = "NoItem.svg",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 200
            });
            emptyStack.Children.Add(new Label
            {
                FontSize = 15,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Translate("Camera_Label_MonitorVideo_NoCamera")
            });
            mainGrid.Children.Add(emptyStack);

            contentGrid.Children.Add(mainGrid);

            // Full screen controls
            var fullScreenControls = new StackLayout
            {
                Padding = new Thickness(10),
                BackgroundColor = Color.FromRgb(47, 53, 66),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(fullScreenControls, 0);

            var fullScreenFlex = new FlexLayout
            {
                Padding = new Thickness(0),
                AlignItems = FlexAlignItems.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                JustifyContent = FlexJustify.SpaceAround,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            fullScreenFlex.Children.Add(CreatePlayStopIcon());
            fullScreenFlex.Children.Add(CreateVolumeIcon());
            fullScreenFlex.Children.Add(CreateFixedIcon("ic_camera.png", "TakeScreenShotCommand"));
            fullScreenFlex.Children.Add(CreateFixedIcon("ic_fullscreen.png", "FullScreenCommand", FullScreen));
            fullScreenFlex.Children.Add(CreateFixedIcon("ic_rotation.png", "RotateCameraCommand"));

            var closeCameraIcon = CreateFixedIcon("ic_close.png", "CloseCameraCommand");
            closeCameraIcon.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsMediaFullScreen", converter: (IValueConverter)Resource("InvertBooleanConverter")));
            fullScreenFlex.Children.Add(closeCameraIcon);

            fullScreenControls.Children.Add(fullScreenFlex);
            contentGrid.Children.Add(fullScreenControls);

            Content = contentGrid;

            root = this;
            searchbar = searchFrame;
            boxmedia = mediaStack;
            listView = listFlex;
            boxInfo = infoStack;
            boxcontrol = fullScreenControls;
        }
    }
}
