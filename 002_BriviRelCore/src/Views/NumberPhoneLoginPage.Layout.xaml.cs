/*
 * Builds the phone-number login page's view tree in code and binds it by path to the view model
 * that Prism autowires. The title bar holds a close image bound to ClosePageCommand. The root grid
 * stacks two full-page layouts: one for an SMS one-time code, and a messenger layout whose
 * visibility follows IsOTPZalo. The messenger layout is added last, so when visible it covers the
 * SMS layout. Both layouts are built from the same helper factories, with texts taken from
 * translation keys and colors from dynamic resources.
 */
using System.Collections.Generic;
using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using BriviRel.Core.Helpers;
using FFImageLoading.Forms;
using Prism.Mvvm;
using Sharpnado.MaterialFrame;
using Sharpnado.Shades;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NumberPhoneLoginPage : ContentPage
    {
        public NumberPhoneLoginPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Autowiring is switched on before any bindings are made, so every path-only binding below
        /// resolves against the page's view model.
        /// </summary>
        private void InitializeComponent()
        {
            SetValue(ViewModelLocator.AutowireViewModelProperty, true);

            // Title bar with the close button
            var titleView = new Grid
            {
                ColumnSpacing = 10,
                HeightRequest = 44,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            titleView.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });
            titleView.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleView.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });

            var closeImage = new CachedImage
            {
                Margin = new Thickness(0, 0, 5, 0),
                HeightRequest = 27,
                HorizontalOptions = LayoutOptions.Start,
                Source = "ic_close.png",
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(closeImage, 0);
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "ClosePageCommand");
            closeImage.GestureRecognizers.Add(closeTap);
            titleView.Children.Add(closeImage);
            NavigationPage.SetTitleView(this, titleView);

            // Sign in with an SMS one-time code
            var smsLayout = new Grid { RowSpacing = 0 };
            smsLayout.Children.Add(CreateBackground());

            var smsContent = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                RowSpacing = 0
            };
            smsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            smsContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2.5, GridUnitType.Star) });
            smsContent.Children.Add(CreateLogo(90, 180));

            var smsStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 40
            };
            Grid.SetRow(smsStack, 1);

            var smsGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                RowSpacing = 20,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            smsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            smsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var smsInputStack = new StackLayout
            {
                Padding = new Thickness(20, 0, 20, 0),
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 30
            };
            Grid.SetRow(smsInputStack, 0);

            var smsMessage = new Label
            {
                FontSize = 14,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Translate("Login_Message_Enter_PhoneNum_OTP"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            SetDynamicColor(smsMessage, Label.TextColorProperty, "WhiteColor");
            smsInputStack.Children.Add(smsMessage);
            smsInputStack.Children.Add(CreatePhoneInput());
            smsGrid.Children.Add(smsInputStack);

            var smsButtonStack = new StackLayout();
            Grid.SetRow(smsButtonStack, 1);
            smsButtonStack.Children.Add(CreateShadowButton("PushOTPSMSPageCommand", "Login_Button_Send_OTP"));
            smsGrid.Children.Add(smsButtonStack);

            smsStack.Children.Add(smsGrid);
            smsContent.Children.Add(smsStack);
            smsLayout.Children.Add(smsContent);

            // Sign in through the messenger app
            var zaloLayout = new Grid { RowSpacing = 0 };
            zaloLayout.SetBinding(IsVisibleProperty, "IsOTPZalo");
            zaloLayout.Children.Add(CreateBackground());

            var zaloContent = new Grid { RowSpacing = 0 };
            zaloContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            zaloContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2.6, GridUnitType.Star) });
            zaloContent.Children.Add(CreateLogo(80, 160));

            var zaloStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 0
            };
            Grid.SetRow(zaloStack, 1);

            var zaloGrid = new Grid { RowSpacing = 10 };
            zaloGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            zaloGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            zaloGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var zaloInputStack = new StackLayout
            {
                Padding = new Thickness(20, 0, 20, 0),
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 5
            };
            Grid.SetRow(zaloInputStack, 0);

            var zaloMessage = new Label
            {
                FontSize = 14,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Translate("Login_Label_Sub_Zalo_OTP")
            };
            SetDynamicColor(zaloMessage, Label.TextColorProperty, "WhiteColor");
            zaloInputStack.Children.Add(zaloMessage);
            zaloInputStack.Children.Add(CreatePhoneInput());
            zaloGrid.Children.Add(zaloInputStack);

            var qrStack = new StackLayout { Spacing = 5 };
            Grid.SetRow(qrStack, 1);
            qrStack.Children.Add(new CachedImage
            {
                BitmapOptimizations = true,
                HeightRequest = 120,
                Source = "ic_zaloqr.png",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 120
            });

            var scanLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                Text = Translate("Login_Label_Scan_QRCode_Zalo")
            };
            SetDynamicColor(scanLabel, Label.TextColorProperty, "WhiteColor");
            qrStack.Children.Add(scanLabel);

            var orLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                Text = Translate("Common_Label_Or")
            };
            SetDynamicColor(orLabel, Label.TextColorProperty, "WhiteColor");
            qrStack.Children.Add(orLabel);
            zaloGrid.Children.Add(qrStack);

            var zaloButtonStack = new StackLayout { Spacing = 10 };
            Grid.SetRow(zaloButtonStack, 2);
            zaloButtonStack.Children.Add(CreateShadowButton("PushZaloPageCommand", "Login_Button_GoTo_Zalo_BA"));
            zaloButtonStack.Children.Add(CreateShadowButton("PushOTPPageCommand", "Common_Button_Confirm"));
            zaloGrid.Children.Add(zaloButtonStack);

            zaloStack.Children.Add(zaloGrid);
            zaloContent.Children.Add(zaloStack);
            zaloLayout.Children.Add(zaloContent);

            var rootGrid = new Grid();
            rootGrid.Children.Add(smsLayout);
            rootGrid.Children.Add(zaloLayout);

            Content = new ScrollView { Content = rootGrid };
        }

        /// <summary>
        /// Returns a new image on each call because a view can have only one parent, and both
        /// layouts need their own background.
        /// </summary>
        private static CachedImage CreateBackground()
        {
            return new CachedImage
            {
                Aspect = Aspect.AspectFill,
                Source = "bg_Login.png"
            };
        }

        /// <summary>
        /// The two star rows split the height so the logo row gets 1 part, e.g. 1 of 3.5 in the SMS
        /// layout.
        /// </summary>
        private static CachedImage CreateLogo(double height, double width)
        {
            var logo = new CachedImage
            {
                HeightRequest = height,
                HorizontalOptions = LayoutOptions.Center,
                Source = "logo_Login.png",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = width
            };
            // Puts the logo in row 0, so callers must add it to a grid whose first row is the logo
            // row.
            Grid.SetRow(logo, 0);
            return logo;
        }

        /// <summary>
        /// Each call builds a separate input, but both bind to the same NumberPhone paths, so typed
        /// text is shared through the view model.
        /// </summary>
        private static SfTextInputLayout CreatePhoneInput()
        {
            var inputLayout = new SfTextInputLayout
            {
                ContainerType = ContainerType.Filled,
                FocusedColor = Color.Transparent,
                FocusedStrokeWidth = 0,
                StyleClass = new List<string> { "LoginEntry" },
                UnfocusedColor = Color.Transparent,
                UnfocusedStrokeWidth = 0
            };
            // The error text and error state come from the NumberPhone validation on the view
            // model.
            inputLayout.SetBinding(SfTextInputLayout.ErrorTextProperty, "NumberPhone.ErrorFirst");
            inputLayout.SetBinding(SfTextInputLayout.HasErrorProperty, "NumberPhone.IsNotValid");

            var iconShade = new Shade
            {
                BlurRadius = 4,
                Opacity = 0.3,
                Offset = new Point(-2, 0)
            };
            SetDynamicColor(iconShade, Shade.ColorProperty, "WhiteColor");

            // The scale is 1.02 on Android and 1.01 on iOS.
            var iconShadows = new Shadows
            {
                CornerRadius = 21,
                HeightRequest = 42,
                Scale = OnPlatformValue(1.02, 1.01),
                WidthRequest = 42
            };
            iconShadows.SetValue(Shadows.ShadesProperty, new[] { iconShade });

            // A corner radius of 21 on a 42-unit square makes a circle. The per-platform X shift
            // aligns it inside its shadow.
            var iconFrame = new MaterialFrame
            {
                Padding = new Thickness(0),
                CornerRadius = 21f,
                HeightRequest = 42,
                TranslationX = OnPlatformValue(-1.2, -2.2),
                TranslationY = 0.5,
                WidthRequest = 42
            };
            SetDynamicColor(iconFrame, MaterialFrame.LightThemeBackgroundColorProperty, "PrimaryColor");

            var icon = new FontAwesomeIcon
            {
                Margin = new Thickness(9),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                Text = "\uF879",
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            SetDynamicColor(icon, Label.TextColorProperty, "WhiteColor");

            iconFrame.Content = icon;
            iconShadows.Content = iconFrame;
            inputLayout.LeadingView = iconShadows;

            // Input stops at 10 characters and uses the telephone keyboard.
            var phoneEntry = new Entry
            {
                HeightRequest = OnPlatformValue(40, 30),
                Keyboard = Keyboard.Telephone,
                MaxLength = 10,
                Placeholder = Translate("ForgotPassword_Label_Phone")
            };
            phoneEntry.SetBinding(Entry.TextProperty, "NumberPhone.Value");
            phoneEntry.Effects.Add(new ClearEntryEffect());
            inputLayout.InputView = phoneEntry;

            return inputLayout;
        }

        /// <summary>
        /// Binds commandPath against the inherited BindingContext. The label is translated once,
        /// when the button is built.
        /// </summary>
        private static Shadows CreateShadowButton(string commandPath, string textKey)
        {
            var buttonShade = new Shade
            {
                BlurRadius = 4,
                Opacity = 0.4,
                Offset = new Point(0, 0)
            };
            SetDynamicColor(buttonShade, Shade.ColorProperty, "WhiteColor");

            var buttonShadows = new Shadows { CornerRadius = 20 };
            buttonShadows.SetValue(Shadows.ShadesProperty, new[] { buttonShade });

            var button = new Button
            {
                Padding = new Thickness(0),
                CornerRadius = 20,
                HeightRequest = 38,
                HorizontalOptions = LayoutOptions.Center,
                Text = Translate(textKey),
                WidthRequest = 300
            };
            SetDynamicColor(button, BackgroundColorProperty, "PrimaryColor");
            SetDynamicColor(button, Button.TextColorProperty, "WhiteColor");
            button.SetBinding(Button.CommandProperty, commandPath);

            buttonShadows.Content = button;
            return buttonShadows;
        }

        private static string Translate(string key)
        {
            // Passes no service provider and casts the result to string. The text is fixed at
            // build time and is not rebound later.
            return (string)((IMarkupExtension)new TranslateResourceExtension { Text = key }).ProvideValue(null);
        }

        private static double OnPlatformValue(double android, double ios)
        {
            // Every platform other than iOS, not only Android, gets the first value.
            return Device.RuntimePlatform == Device.iOS ? ios : android;
        }

        /// <summary>
        /// Ties the property to a resource key, so the property follows later changes to that
        /// resource. The target must implement IDynamicResourceHandler, or the cast throws.
        /// </summary>
        private static void SetDynamicColor(BindableObject target, BindableProperty property, string key)
        {
            ((IDynamicResourceHandler)target).SetDynamicResource(property, key);
        }
    }
}
