/*
 * Builds the export-video page in code: a title bar with a company icon, a vehicle picker, a
 * three-step guide with bound Wi-Fi details, and a hotspot button. InitializeComponent assembles
 * the tree top to bottom and assigns it to Content. The static helpers build step rows, labels and
 * tap gestures whose commands bind by path to the autowired view model. Text comes from Translate,
 * and shared fonts and colors come from the application's resource dictionary.
 */
using System.Collections.Generic;
using BriviRel.Core.Behaviors;
using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using BriviRel.Core.Helpers;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Pancake = Xamarin.Forms.PancakeView;

namespace BriviRel.Core.Views
{
    public partial class ExportVideoPage : ContentPage
    {
        /// <summary>
        /// Marks the tappable spans, the bound Wi-Fi values and the help heading, so links read
        /// alike.
        /// </summary>
        private static readonly Color LinkColor = Color.FromHex("#00ADE5");

        /// <summary>
        /// Resources is replaced here, so TimeSecondConverter is the only page-level resource;
        /// every other lookup goes through FindStaticResource to the application.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("TimeSecondConverter", new TimeSecondConverter());
            SetValue(ViewModelLocator.AutowireViewModelProperty, true);
            BackgroundColor = Color.White;

            // Title bar
            var titleLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                StyleClass = new List<string> { "GroupTitleLabel", "BoldText" },
                Text = Translate("ExportVideo_Lable_TitlePage"),
                VerticalOptions = LayoutOptions.Center
            };
            titleLabel.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            Grid.SetColumn(titleLabel, 0);

            var companyIcon = new IconView
            {
                HorizontalOptions = LayoutOptions.Center,
                StyleClass = new List<string> { "TopIconView" },
                VerticalOptions = LayoutOptions.Center
            };
            companyIcon.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("UserInfo.CompanyType", converter: FindStaticResource<IValueConverter>("IsCompanyConverter")));
            companyIcon.SetValue(IconView.SourceProperty, "ic_company.png");
            var tappedBehavior = new ViewTappedBehavior();
            tappedBehavior.SetValue(ViewTappedBehavior.AnimationTypeProperty, AnimationType.Scale);
            companyIcon.Behaviors.Add(tappedBehavior);
            companyIcon.GestureRecognizers.Add(CreateTapGesture("SelectCompanyCommand"));
            Grid.SetColumn(companyIcon, 1);

            var titleGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                ColumnSpacing = 10,
                HeightRequest = 44,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            titleGrid.Children.Add(titleLabel);
            titleGrid.Children.Add(companyIcon);
            NavigationPage.SetTitleView(this, titleGrid);

            // Vehicle selection
            entrySearch = new Entry
            {
                FontSize = 16,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                InputTransparent = true,
                Placeholder = Translate("Online_Label_SeachVehicle2"),
                VerticalOptions = LayoutOptions.Center
            };
            entrySearch.SetDynamicResource(Entry.PlaceholderColorProperty, "TextPlaceHolderColor");
            entrySearch.SetBinding(Entry.TextProperty, "Vehicle.PrivateCode");
            entrySearch.SetDynamicResource(Entry.TextColorProperty, "TextPrimaryColor");
            entrySearch.Effects.Add(new BorderlessEffect());

            var sortIcon = new IconView
            {
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15
            };
            sortIcon.SetDynamicResource(IconView.ForegroundProperty, "BlackColor");
            sortIcon.SetValue(IconView.SourceProperty, "ic_sortdown");

            var searchLayout = new StackLayout
            {
                Padding = new Thickness(10, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            searchLayout.GestureRecognizers.Add(CreateTapGesture("SelectVehicleCameraCommand"));
            searchLayout.Children.Add(entrySearch);
            searchLayout.Children.Add(sortIcon);

            var searchFrame = new Pancake.PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = new CornerRadius(20),
                HeightRequest = 45,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Shadow = new Pancake.DropShadow
                {
                    BlurRadius = 2f,
                    Offset = new Point(0, 0),
                    Color = Color.Black
                }
            };
            searchFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            searchFrame.GestureRecognizers.Add(CreateTapGesture("SelectVehicleCameraCommand"));
            searchFrame.Content = searchLayout;

            var selectVehicleLabel = new Label
            {
                Margin = new Thickness(20, 0, 0, 0),
                FontAttributes = FontAttributes.Italic,
                FontFamily = FindStaticResource<string>("myFontRobotoItalic"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = Translate("ExportVideo_Lable_SelectVehicle")
            };

            var topLayout = new StackLayout { Padding = new Thickness(10) };
            Grid.SetRow(topLayout, 0);
            topLayout.Children.Add(searchFrame);
            topLayout.Children.Add(selectVehicleLabel);

            // Export guide
            var separator = new BoxView
            {
                BackgroundColor = FindStaticResource<Color>("TextPlaceHolderColor"),
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };

            var helpLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontFamily = FindStaticResource<string>("myFontLatoBold"),
                FontSize = 15,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Translate("ExportVideo_Lable_HelpExport"),
                TextColor = LinkColor
            };

            var step1Label = CreateStepLabel();
            step1Label.Text = Translate("ExportVideo_Lable_Step1");

            var step2Label = CreateStepLabel();
            step2Label.Text = Translate("ExportVideo_Lable_Step2");

            var wifiLayout = new StackLayout { Margin = new Thickness(30, 0, 0, 0) };
            wifiLayout.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Vehicle.PrivateCode", converter: FindStaticResource<IValueConverter>("HasDataConverter")));
            wifiLayout.Children.Add(CreateWifiInfoLabel("ExportVideo_Lable_WifiName", "WifiName"));
            wifiLayout.Children.Add(CreateWifiInfoLabel("ExportVideo_Lable_Password", "WifiPassword"));

            var exportLinkSpan = new Span
            {
                Text = "192.168.43.1:8080 ",
                TextColor = LinkColor
            };
            exportLinkSpan.GestureRecognizers.Add(CreateTapGesture("GotoLinkExportCommand"));

            var step3Label = CreateStepLabel();
            step3Label.Text = "";
            step3Label.FormattedText = new FormattedString
            {
                Spans =
                {
                    new Span { Text = Translate("ExportVideo_Lable_OpenWeb") },
                    exportLinkSpan,
                    new Span { Text = Translate("ExportVideo_Lable_OpenWeb2") }
                }
            };

            var stepsLayout = new StackLayout
            {
                Margin = new Thickness(20, 0, 10, 0),
                Spacing = 30
            };
            stepsLayout.Children.Add(CreateStepRow("1", step1Label));
            stepsLayout.Children.Add(CreateStepRow("2", step2Label));
            stepsLayout.Children.Add(wifiLayout);
            stepsLayout.Children.Add(CreateStepRow("3", step3Label));

            var helpLinkSpan = new Span
            {
                Text = Translate("ExportVideo_Lable_HelperDetail2"),
                TextColor = LinkColor
            };
            helpLinkSpan.GestureRecognizers.Add(CreateTapGesture("GotoLinkHelpCommand"));

            var helperDetailLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 10),
                FontAttributes = FontAttributes.Italic,
                FontFamily = FindStaticResource<string>("myFontRobotoItalic"),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.EndAndExpand,
                VerticalTextAlignment = TextAlignment.End,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { Text = Translate("ExportVideo_Lable_HelperDetail") },
                        helpLinkSpan
                    }
                }
            };

            var guideLayout = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 20
            };
            Grid.SetRow(guideLayout, 1);
            guideLayout.Children.Add(separator);
            guideLayout.Children.Add(helpLabel);
            guideLayout.Children.Add(stepsLayout);
            guideLayout.Children.Add(helperDetailLabel);

            // Bottom button
            var bottomLine = new BoxView
            {
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Color = Color.Gray
            };

            var enableWifiButton = new Button
            {
                Margin = new Thickness(10),
                CornerRadius = 20,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.Center,
                Text = Translate("ExportVideo_Lable_EnableWifi"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 150
            };
            enableWifiButton.SetBinding(Button.CommandProperty, "SetHostspotCommand");

            var bottomLayout = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(bottomLayout, 2);
            bottomLayout.Children.Add(bottomLine);
            bottomLayout.Children.Add(enableWifiButton);

            var mainGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                },
                RowSpacing = 5
            };
            mainGrid.Children.Add(topLayout);
            mainGrid.Children.Add(guideLayout);
            mainGrid.Children.Add(bottomLayout);

            Content = mainGrid;
        }

        /// <summary>
        /// Puts the numbered badge in an auto-width column and the description in a star column, so
        /// wrapped step text stays to the right of the badge.
        /// </summary>
        private static Grid CreateStepRow(string number, Label descriptionLabel)
        {
            var numberLabel = new Label
            {
                FontSize = 18,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = number,
                TextColor = FindStaticResource<Color>("WhiteColor"),
                VerticalOptions = LayoutOptions.Center
            };

            var numberContent = new Grid();
            numberContent.Children.Add(numberLabel);

            // A CornerRadius of 12 is half the 24 width and height, which draws the badge as a
            // circle.
            var numberFrame = new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = FindStaticResource<Color>("PrimaryColor"),
                CornerRadius = 12f,
                HasShadow = false,
                HeightRequest = 24,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 24,
                Content = numberContent
            };
            Grid.SetColumn(numberFrame, 0);
            Grid.SetColumn(descriptionLabel, 1);

            var row = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                ColumnSpacing = 10
            };
            row.Children.Add(numberFrame);
            row.Children.Add(descriptionLabel);
            return row;
        }

        /// <summary>
        /// Left without text; callers set Text or FormattedText afterwards.
        /// </summary>
        private static Label CreateStepLabel()
        {
            return new Label
            {
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Start
            };
        }

        private static Label CreateWifiInfoLabel(string titleKey, string valuePath)
        {
            // Only the value part is bound, to a path such as WifiName, while the title span keeps
            // its translated text.
            var valueSpan = new Span { TextColor = LinkColor };
            valueSpan.SetBinding(Span.TextProperty, valuePath);

            return new Label
            {
                FontFamily = FindStaticResource<string>("myFontLatoBold"),
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { Text = Translate(titleKey) },
                        valueSpan
                    }
                }
            };
        }

        private static TapGestureRecognizer CreateTapGesture(string commandPath)
        {
            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            return tapGesture;
        }

        /// <summary>
        /// Calls the markup extension directly with a null service provider and returns the string
        /// once, at construction time.
        /// </summary>
        private static string Translate(string key)
        {
            var extension = new TranslateResourceExtension { Text = key };
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        private static T FindStaticResource<T>(string key)
        {
            // A value stored under the key with another type fails the cast.
            return (T)Application.Current.Resources[key];
        }
    }
}
