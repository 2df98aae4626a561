/*
 * Builds the alert detail page in code: a header with a close tap, a bound photo with a zoom tap,
 * and scrollable count rows.
 */
using System.Collections.Generic;
using BriviRel.Core.Controls;
using BriviRel.Core.Helpers;
using FFImageLoading.Forms;
using Prism.Mvvm;
using Sharpnado.MaterialFrame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class AlertMaskDetailPage : ContentPage
    {
        /// <summary>
        /// Count rows that share a visibility path, such as UseMask, show or hide together; all
        /// bindings resolve against the Prism-autowired view model.
        /// </summary>
        private void InitializeComponent()
        {
            string Translate(string key) => (string)((IMarkupExtension)new TranslateResourceExtension { Text = key }).ProvideValue(null);
            T Resource<T>(string key) => (T)Application.Current.Resources[key];
            ImageSource ImageFrom(string file) => (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(file);

            Title = Translate("AlertMark_Label_TilePage");
            ViewModelLocator.SetAutowireViewModel(this, true);

            var header = new Grid
            {
                ColumnSpacing = 10d,
                HeightRequest = 44d,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });

            var backTileButton = new CachedImage
            {
                Margin = new Thickness(0d, 0d, 5d, 0d),
                HeightRequest = 27d,
                HorizontalOptions = LayoutOptions.Start,
                Source = ImageFrom("ic_close.png"),
                VerticalOptions = LayoutOptions.Center
            };
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ClosePageCommand"));
            backTileButton.GestureRecognizers.Add(tapGestureRecognizer);
            header.Children.Add(backTileButton);

            var titleCamera = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 20d,
                HorizontalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                Text = Translate("AlertMark_Label_TilePage"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(titleCamera, 1);
            titleCamera.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            header.Children.Add(titleCamera);

            NavigationPage.SetTitleView(this, header);

            var content = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0d,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var mask = new MaterialFrame
            {
                Margin = new Thickness(5d, 0d, 5d, 0d),
                Padding = new Thickness(0d),
                HasShadow = false,
                HeightRequest = 300d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true
            };
            Grid.SetRow(mask, 0);

            var imageGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var defaultImage = new CachedImage
            {
                Aspect = Aspect.AspectFill,
                BitmapOptimizations = true,
                DownsampleToViewSize = true,
                ErrorPlaceholder = ImageFrom("camera_placeholder.png"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                LoadingPlaceholder = ImageFrom("camera_placeholder.png"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            defaultImage.SetBinding(CachedImage.SourceProperty, new Binding("SourceImage"));
            imageGrid.Children.Add(defaultImage);

            var zoomIcon = new FontAwesomeIcon
            {
                Margin = new Thickness(8d),
                FontAttributes = FontAttributes.Bold,
                FontSize = 25d,
                HorizontalOptions = LayoutOptions.End,
                Text = "\uf00e",
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Start
            };
            var zoomTapGestureRecognizer = new TapGestureRecognizer();
            zoomTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("TabImageCommand"));
            zoomIcon.GestureRecognizers.Add(zoomTapGestureRecognizer);
            imageGrid.Children.Add(zoomIcon);

            mask.Content = imageGrid;
            content.Children.Add(mask);

            var frame = new MaterialFrame
            {
                Padding = new Thickness(10d),
                BackgroundColor = Color.WhiteSmoke,
                CornerRadius = 0f,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(frame, 1);
            frame.SetDynamicResource(Frame.BorderColorProperty, "GrayColor");

            var scrollView = new ScrollView();
            var detailStack = new StackLayout { Spacing = 15d };

            IconView CreateIcon(string file, string colorKey)
            {
                var icon = new IconView { Foreground = Resource<Color>(colorKey) };
                icon.SetValue(IconView.SourceProperty, file);
                return icon;
            }

            Binding CountBinding(string path) => new Binding(path, stringFormat: Translate("AlertMark_Label_StringFormat_CountHuman"));

            Label AddCountRow(string visiblePath, View icon, string titleKey, string colorKey)
            {
                var row = new Grid { RowSpacing = 0d };
                row.SetBinding(VisualElement.IsVisibleProperty, new Binding(visiblePath));
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var titleStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5d
                };
                icon.HeightRequest = 20d;
                icon.WidthRequest = 20d;
                icon.HorizontalOptions = LayoutOptions.Center;
                icon.VerticalOptions = LayoutOptions.Center;
                titleStack.Children.Add(icon);
                titleStack.Children.Add(new Label
                {
                    Text = Translate(titleKey),
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                });
                row.Children.Add(titleStack);

                var count = new Label
                {
                    FontFamily = Resource<string>("myFontLatoBold"),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    TextColor = Resource<Color>(colorKey),
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(count, 1);
                row.Children.Add(count);

                detailStack.Children.Add(row);
                return count;
            }

            var vehicleInfo = new Grid { RowSpacing = 0d };
            vehicleInfo.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.5, GridUnitType.Star) });
            vehicleInfo.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.5, GridUnitType.Star) });

            var plateStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 5d
            };
            plateStack.Children.Add(new CachedImage
            {
                HeightRequest = 20d,
                HorizontalOptions = LayoutOptions.Center,
                Source = ImageFrom("car_blue.png"),
                VerticalOptions = LayoutOptions.Center
            });
            var plateSpan = new Span();
            plateSpan.SetBinding(Span.TextProperty, new Binding("AlertMaskModel.VehiclePlate"));
            plateStack.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FormattedText = new FormattedString { Spans = { plateSpan } }
            });
            vehicleInfo.Children.Add(plateStack);

            var timeStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Spacing = 5d
            };
            Grid.SetColumn(timeStack, 1);
            var timeIcon = CreateIcon("ic_time_black.png", "PrimaryColor");
            timeIcon.HeightRequest = 20d;
            timeIcon.HorizontalOptions = LayoutOptions.Center;
            timeIcon.VerticalOptions = LayoutOptions.Center;
            timeIcon.WidthRequest = 20d;
            timeStack.Children.Add(timeIcon);
            var timeStartSpan = new Span();
            timeStartSpan.SetBinding(Span.TextProperty, new Binding("AlertMaskModel.TimeStart", converter: Resource<IValueConverter>("DateTimeConverter")));
            timeStack.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FormattedText = new FormattedString { Spans = { timeStartSpan } }
            });
            vehicleInfo.Children.Add(timeStack);
            detailStack.Children.Add(vehicleInfo);

            var addressStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 5d
            };
            addressStack.Children.Add(new CachedImage
            {
                HeightRequest = 20d,
                HorizontalOptions = LayoutOptions.Center,
                Source = ImageFrom("ic_redlocation.png"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20d
            });
            var currentAddress = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            currentAddress.SetBinding(Label.TextProperty, new Binding("AlertMaskModel.CurrentAddress"));
            addressStack.Children.Add(currentAddress);
            detailStack.Children.Add(addressStack);

            detailStack.Children.Add(new BoxView { StyleClass = new List<string>(1) { "SlimLine" } });

            var noMaskCount = AddCountRow("AlertMaskModel.UseMask", new CachedImage { Source = ImageFrom("ic_notmask.png") }, "AlertMark_Label_No_Mark", "DangerousColor");
            noMaskCount.SetBinding(Label.TextProperty, CountBinding("AlertMaskModel.CountUserNotMask"));

            var useMaskCount = AddCountRow("AlertMaskModel.UseMask", new CachedImage { Source = ImageFrom("ic_mask.png") }, "AlertMark_Label_WearMark", "GreenColor");
            useMaskCount.SetBinding(Label.TextProperty, CountBinding("AlertMaskModel.CountUserUseMask"));

            var distanceViolationCount = AddCountRow("AlertMaskModel.UseDistance", new CachedImage { Source = ImageFrom("ic_usernotdistance.png") }, "AlertMark_Label_Close_Distance", "DangerousColor");
            distanceViolationCount.SetBinding(Label.TextProperty, CountBinding("AlertMaskModel.DistanceViolationCount"));

            var distanceUserPassCount = AddCountRow("AlertMaskModel.UseDistance", new CachedImage { Source = ImageFrom("ic_userdistance.png") }, "AlertMark_Label_Safe_Distance", "GreenColor");
            distanceUserPassCount.SetBinding(Label.TextProperty, CountBinding("AlertMaskModel.CountUserPassDistance"));

            var notValidPersonCount = AddCountRow("AlertMaskModel.UsePersion", CreateIcon("ic_groupcar.png", "DangerousColor"), "AlertMark_Label_ToMany_People", "DangerousColor");
            notValidPersonCount.SetBinding(Label.TextProperty, CountBinding("AlertMaskModel.CountNotValidPersion"));

            var havePersonLabel = AddCountRow("AlertMaskModel.UsePersion", CreateIcon("ic_groupcar.png", "GreenColor"), "AlertMark_Label_Num_People", "GreenColor");
            var personCountSpan = new Span();
            personCountSpan.SetBinding(Span.TextProperty, new Binding("AlertMaskModel.PersonCount"));
            var personSeatSpan = new Span();
            personSeatSpan.SetBinding(Span.TextProperty, new Binding("AlertMaskModel.Seat"));
            havePersonLabel.FormattedText = new FormattedString
            {
                Spans =
                {
                    personCountSpan,
                    new Span { Text = "/" },
                    personSeatSpan,
                    new Span { Text = Translate("AlertMark_Span_People") }
                }
            };

            scrollView.Content = detailStack;
            frame.Content = scrollView;
            content.Children.Add(frame);

            Content = content;
        }
    }
}
