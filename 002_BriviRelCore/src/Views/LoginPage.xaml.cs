/*
 * Builds the login screen in code: a background image sits under a two-row grid whose top row
 * holds a language selector and the logo, and whose lower row holds the username and password
 * fields, the check row, the login button and a row of support icons. Commands, field text,
 * validation errors and the remember-me state bind by path to the view model that Prism autowires
 * as the page's binding context. The constructor must call InitializeComponent first, because that
 * is where the fields are created. Small static factories share the platform sizing, tap and
 * shadow setup.
 */
using BriviRel.Core.Behaviors;
using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using BriviRel.Core.Resources;
using FFImageLoading.Forms;
using Prism.Mvvm;
using Sharpnado.MaterialFrame;
using Sharpnado.Shades;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TextInputLayout;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// These fields are assigned only inside InitializeComponent and stay null until it has
        /// run.
        /// </summary>
        private CachedImage logo;
        private Entry account;
        private Entry pass;
        private SfTextInputLayout textPass;
        private Label checkautologin;
        private Label forgotpassword;
        private Button btnLogin;
        private Shadows TabHost;

        public LoginPage()
        {
            InitializeComponent();
            // Label texts come from resources here rather than in the builder, so this must follow
            // InitializeComponent or the labels would still be null.
            checkautologin.Text = MobileResource.Login_Label_Remember;
            forgotpassword.Text = MobileResource.Login_Label_ForgotPassword;
            btnLogin.Text = MobileResource.Login_Button_Login;
        }

        /// <summary>
        /// Autowiring sets the BindingContext to the page's view model, so every string binding
        /// path below resolves against that view model.
        /// </summary>
        private void InitializeComponent()
        {
            SetValue(ViewModelLocator.AutowireViewModelProperty, true);

            var background = new CachedImage
            {
                Aspect = Aspect.AspectFill,
                Source = "bg_Login.png"
            };

            var imglanguage = new CachedImage
            {
                BitmapOptimizations = true,
                HeightRequest = 25,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25
            };
            imglanguage.SetBinding(CachedImage.SourceProperty, "Language.Icon");

            var languagedescription = new Label { VerticalOptions = LayoutOptions.Center };
            languagedescription.SetBinding(Label.TextProperty, "Language.Description");
            languagedescription.SetDynamicResource(Label.TextColorProperty, "LoginTextColor");

            var languagelayout = new StackLayout
            {
                Margin = new Thickness(0, 35, 0, 0),
                Padding = new Thickness(20, 0),
                HorizontalOptions = LayoutOptions.End,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start,
                Children = { imglanguage, languagedescription }
            };
            Grid.SetRow(languagelayout, 0);
            languagelayout.GestureRecognizers.Add(CreateTap("PushtoLanguageCommand"));

            logo = new CachedImage
            {
                HeightRequest = 90,
                HorizontalOptions = LayoutOptions.Center,
                Source = "logo_Login.png",
                VerticalOptions = LayoutOptions.EndAndExpand,
                WidthRequest = 180
            };
            Grid.SetRow(logo, 0);

            var fonticon = new FontAwesomeIcon
            {
                Margin = new Thickness(9),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                Text = "\uF007",
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            fonticon.SetDynamicResource(Label.TextColorProperty, "WhiteColor");

            account = new Entry { HeightRequest = PlatformValue(40, 30, -1) };
            account.SetBinding(Entry.TextProperty, "UserName.Value");
            account.Effects.Add(new ClearEntryEffect());

            var userNameLayout = new SfTextInputLayout
            {
                ContainerType = ContainerType.Filled,
                FocusedColor = Color.Transparent,
                FocusedStrokeWidth = 0,
                StyleClass = new List<string> { "LoginEntry" },
                UnfocusedColor = Color.Transparent,
                UnfocusedStrokeWidth = 0,
                LeadingView = CreateLeadingView(fonticon),
                InputView = account
            };
            userNameLayout.SetBinding(SfTextInputLayout.ErrorTextProperty, "UserName.ErrorFirst");
            userNameLayout.SetBinding(SfTextInputLayout.HasErrorProperty, "UserName.IsNotValid");

            var icnPassword = new IconView
            {
                Margin = new Thickness(9),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            icnPassword.SetDynamicResource(IconView.ForegroundProperty, "WhiteColor");
            icnPassword.SetValue(IconView.SourceProperty, "ic_lock.png");

            pass = new Entry
            {
                HeightRequest = PlatformValue(40, 30, -1),
                IsPassword = true
            };
            pass.SetBinding(Entry.TextProperty, "Password.Value");
            pass.Effects.Add(new ClearEntryEffect());

            textPass = new SfTextInputLayout
            {
                FocusedStrokeWidth = 0,
                StyleClass = new List<string> { "LoginEntry" },
                UnfocusedStrokeWidth = 0,
                LeadingView = CreateLeadingView(icnPassword),
                InputView = pass
            };
            Grid.SetRow(textPass, 1);
            textPass.SetBinding(SfTextInputLayout.ErrorTextProperty, "Password.ErrorFirst");
            textPass.SetBinding(SfTextInputLayout.HasErrorProperty, "Password.IsNotValid");

            var autoLoginBox = new SfCheckBox
            {
                BorderWidth = 1,
                CornerRadius = 0,
                FontFamily = (OnPlatform<string>)Application.Current.Resources["myFontFamily"],
                IsChecked = false,
                ScaleX = 0.8,
                ScaleY = 0.8
            };
            autoLoginBox.SetDynamicResource(ToggleButton.UncheckedColorProperty, "LoginTextColor");

            var rememberBox = new SfCheckBox
            {
                BorderWidth = 0.5,
                CheckedColor = Color.Transparent,
                CornerRadius = 0,
                ScaleX = 0.8,
                ScaleY = 0.8,
                UncheckedColor = Color.Transparent
            };
            rememberBox.SetBinding(ToggleButton.IsCheckedProperty, "Rememberme");
            rememberBox.SetDynamicResource(SfCheckBox.TickColorProperty, "LoginTextColor");

            var checkgrp = new Grid
            {
                TranslationX = -5,
                Children = { autoLoginBox, rememberBox }
            };

            checkautologin = new Label
            {
                TranslationX = -7,
                VerticalOptions = LayoutOptions.Center
            };
            checkautologin.SetDynamicResource(Label.TextColorProperty, "LoginTextColor");

            forgotpassword = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            forgotpassword.SetDynamicResource(Label.TextColorProperty, "LoginTextColor");
            forgotpassword.Behaviors.Add(CreateTappedBehavior());
            forgotpassword.GestureRecognizers.Add(CreateTap("ForgotPasswordCommand"));

            var loginstack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                WidthRequest = 300,
                Children = { checkgrp, checkautologin, forgotpassword }
            };
            Grid.SetRow(loginstack, 2);

            btnLogin = new Button
            {
                Padding = new Thickness(0),
                CornerRadius = 20,
                HeightRequest = 38,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                WidthRequest = 300
            };
            btnLogin.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");
            btnLogin.SetBinding(Button.CommandProperty, "LoginCommand");

            TabHost = new Shadows { Content = btnLogin };
            Grid.SetRow(TabHost, 3);
            TabHost.SetValue(Shadows.CornerRadiusProperty, 20);
            TabHost.SetValue(Shadows.ShadesProperty, new[] { CreateShade(0.4, new Point(0, 0)) });

            var checklayout = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(40) },
                    new RowDefinition { Height = new GridLength(40) }
                },
                RowSpacing = 5,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children = { userNameLayout, textPass, loginstack, TabHost }
            };

            var registerSupport = CreateSupportButton("ic_chatsupport.png", "PushtoRegisterSupportCommand");
            registerSupport.SetBinding(VisualElement.IsVisibleProperty, "IsShowRegisterSupport");

            var connectsupportWebButton = new StackLayout
            {
                Margin = new Thickness(20, 0, 0, 0),
                Orientation = StackOrientation.Horizontal,
                Spacing = 20,
                Children =
                {
                    CreateSupportButton("ic_phone.png", "CallHotLineCommand"),
                    CreateSupportButton("ic_mail.png", "SendEmailCommand"),
                    CreateSupportButton("ic_global.png", "OpenWebGPSCommand"),
                    registerSupport
                }
            };

            var connectsupport = new IconView
            {
                Margin = new Thickness(0, 0, 20, 0),
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = 40
            };
            connectsupport.SetDynamicResource(IconView.ForegroundProperty, "LoginIconBackgroundColor");
            connectsupport.SetValue(IconView.SourceProperty, "ic_foursquare.png");
            connectsupport.Behaviors.Add(CreateTappedBehavior());
            connectsupport.GestureRecognizers.Add(CreateTap("OpenLoginFragmentCommand"));

            var supportlayout = new Grid
            {
                Margin = new Thickness(0, 0, 0, 20),
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Children = { connectsupportWebButton, connectsupport }
            };

            var loginlayout = new StackLayout
            {
                Spacing = 15,
                Children = { checklayout, supportlayout }
            };
            Grid.SetRow(loginlayout, 1);

            var fullbodylayout = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = new GridLength(2.8, GridUnitType.Star) }
                },
                Children = { languagelayout, logo, loginlayout }
            };

            var contentView = new Grid
            {
                RowSpacing = 0,
                Children = { background, fullbodylayout }
            };

            Content = contentView;
        }

        /// <summary>
        /// Picks a value by runtime platform; for example PlatformValue(40, 30, -1) gives 40 on
        /// Android, 30 on iOS and -1, the unset height request, elsewhere.
        /// </summary>
        private static double PlatformValue(double android, double iOS, double other)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    return android;

                case Device.iOS:
                    return iOS;

                default:
                    return other;
            }
        }

        /// <summary>
        /// The recognizer inherits the binding context of the view it is added to, so the path
        /// resolves against the view model.
        /// </summary>
        private static TapGestureRecognizer CreateTap(string commandPath)
        {
            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            return tap;
        }

        private static ViewTappedBehavior CreateTappedBehavior()
        {
            var behavior = new ViewTappedBehavior();
            behavior.SetValue(ViewTappedBehavior.AnimationTypeProperty, AnimationType.Scale);
            return behavior;
        }

        /// <summary>
        /// Blur is fixed at 4; the color is a dynamic resource, so it follows resource changes at
        /// run time.
        /// </summary>
        private static Shade CreateShade(double opacity, Point offset)
        {
            var shade = new Shade();
            shade.SetValue(Shade.BlurRadiusProperty, 4d);
            shade.SetValue(Shade.OpacityProperty, opacity);
            shade.SetValue(Shade.OffsetProperty, offset);
            shade.SetDynamicResource(Shade.ColorProperty, "WhiteColor");
            return shade;
        }

        /// <summary>
        /// The corner radius of 21 on a 42 by 42 frame makes it a circle; the platform translation
        /// and scale adjust its placement beside the input.
        /// </summary>
        private static Shadows CreateLeadingView(View icon)
        {
            var frame = new MaterialFrame
            {
                Padding = new Thickness(0),
                CornerRadius = 21f,
                HeightRequest = 42,
                TranslationX = PlatformValue(-1.2, -2.2, 0),
                TranslationY = 0.5,
                WidthRequest = 42,
                Content = icon
            };
            frame.SetDynamicResource(MaterialFrame.LightThemeBackgroundColorProperty, "PrimaryColor");

            var shadows = new Shadows
            {
                HeightRequest = 42,
                Scale = PlatformValue(1.02, 1.01, 1),
                WidthRequest = 42,
                Content = frame
            };
            shadows.SetValue(Shadows.CornerRadiusProperty, 21);
            shadows.SetValue(Shadows.ShadesProperty, new[] { CreateShade(0.3, new Point(-2, 0)) });
            return shadows;
        }

        /// <summary>
        /// Builds the same 42 by 42 circle as the leading view, but with no shadow, and binds a
        /// single tap to the given command path.
        /// </summary>
        private static MaterialFrame CreateSupportButton(string iconSource, string commandPath)
        {
            var icon = new IconView
            {
                Margin = new Thickness(6),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            icon.SetDynamicResource(IconView.ForegroundProperty, "LoginIconColor");
            icon.SetValue(IconView.SourceProperty, iconSource);

            var frame = new MaterialFrame
            {
                Padding = new Thickness(0),
                CornerRadius = 21f,
                HeightRequest = 42,
                WidthRequest = 42,
                Content = icon
            };
            frame.SetDynamicResource(MaterialFrame.LightThemeBackgroundColorProperty, "LoginIconBackgroundColor");
            frame.GestureRecognizers.Add(CreateTap(commandPath));
            return frame;
        }
    }
}
