/*
 * Validates the user name and password, signs in through the authentication service, and stores
 * the credentials in Settings before handing the response to SignedIn. Initialize fills the form
 * from the remembered settings and decides whether to sign in again on its own. OnNavigatedTo then
 * carries that out once by jumping to ReLoginPage. The other commands open the language, password,
 * consultation and preview pages, or the phone dialer, the mail client and the web site.
 */
using System;
using System.Linq;
using System.Windows.Input;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// Sign-in with a user name and password, and the ways out of the sign-in page: language,
    /// forgotten password, consultation, support, the preview of the features.
    /// </summary>
    public class LoginPageViewModel : ViewModelBaseLogin
    {
        private readonly IAuthenticationService authenticationService;
        private readonly ILanguageService languageService;

        public LoginPageViewModel(INavigationService navigationService, IAuthenticationService authenticationService, ILanguageService languageService) : base(navigationService)
        {
            this.authenticationService = authenticationService;
            this.languageService = languageService;
            // Both fields must be non-empty, and their messages come from the localized resources.
            UserName.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = MobileResource.Login_Validate_UserName });
            Password.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = MobileResource.Login_Validate_Password });
            LoginCommand = new DelegateCommand(Login);
            // These pages open modally inside a navigation page of their own.
            PushtoLanguageCommand = new DelegateCommand(() => SafeExecute(async () => await NavigationService.NavigateAsync("NavigationPage/LanguagePage", null, true)));
            ForgotPasswordCommand = new DelegateCommand(() => SafeExecute(async () => await NavigationService.NavigateAsync("NavigationPage/ForgotPasswordPage", null, true)));
            PushtoRegisterSupportCommand = new DelegateCommand(() => SafeExecute(async () => await NavigationService.NavigateAsync("NavigationPage/RegisterConsultPage", null, true)));
            OpenLoginFragmentCommand = new DelegateCommand(() => SafeExecute(async () => await NavigationService.NavigateAsync("LoginPreviewFeaturesPage")));
            // The hotline, support mail and web address come from MobileSettingHelper; the mail
            // address is wrapped in a mailto: URI.
            CallHotLineCommand = new DelegateCommand(() => PhoneDialer.Open(MobileSettingHelper.HotlineGps));
            SendEmailCommand = new DelegateCommand(() => Device.OpenUri(new Uri($"mailto:{MobileSettingHelper.EmailSupport}")));
            OpenWebGPSCommand = new DelegateCommand(() => Device.OpenUri(new Uri(MobileSettingHelper.WebGps)));
        }

        public ValidatableObject<string> UserName { get; } = new ValidatableObject<string>();

        public ValidatableObject<string> Password { get; } = new ValidatableObject<string>();

        private bool rememberme;
        public bool Rememberme
        {
            get => rememberme;
            set => SetProperty(ref rememberme, value);
        }

        private LanguageRespone language;
        /// <summary>The language the texts are shown in.</summary>
        public LanguageRespone Language
        {
            get => language;
            set => SetProperty(ref language, value);
        }

        public bool IsShowRegisterSupport => true;

        public ICommand LoginCommand { get; }

        public ICommand PushtoLanguageCommand { get; }

        public ICommand ForgotPasswordCommand { get; }

        public ICommand PushtoRegisterSupportCommand { get; }

        public ICommand OpenLoginFragmentCommand { get; }

        public ICommand CallHotLineCommand { get; }

        public ICommand SendEmailCommand { get; }

        public ICommand OpenWebGPSCommand { get; }

        /// <summary>Fills in the remembered user; after a sign-out ("Logout") an unremembered password is forgotten.</summary>
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Read first, since it decides both the prefill and the automatic sign-in.
            Rememberme = Settings.Rememberme;
            if (Rememberme)
            {
                UserName.Value = Settings.UserName;
                Password.Value = Settings.Password;
            }
            else if (parameters.TryGetValue("Logout", out bool logout) && logout)
            {
                // Only the password is cleared; the user name stays in Settings.
                Settings.Password = string.Empty;
            }
            // A remembered user is signed in again at start, behind ReLoginPage; not after a
            // sign-out or a failed attempt, which come back here with a parameter.
            reLogin = Rememberme && !string.IsNullOrEmpty(Settings.Password) && !parameters.ContainsKey("Logout") && !parameters.ContainsKey("ReLoginFailed");
            RunOnBackground(async () => await languageService.GetAllLanguageType(), languages =>
            {
                // Picks the entry whose CodeName equals the current language; it is null when none
                // matches or the list does not load.
                Language = languages?.FirstOrDefault(x => x.CodeName == Settings.CurrentLanguage);
            });
        }

        /// <summary>
        /// Set in Initialize and used once in OnNavigatedTo, so coming back to this page does not
        /// start another automatic sign-in.
        /// </summary>
        private bool reLogin;

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (reLogin)
            {
                reLogin = false;
                // Absolute route, so ReLoginPage replaces this page's stack.
                SafeExecute(async () => await NavigationService.NavigateAsync("/ReLoginPage"));
            }
        }

        private void Login()
        {
            // Both fields are validated before either result is checked, so each shows its own
            // message even when the other also fails.
            var userNameValid = UserName.Validate();
            var passwordValid = Password.Validate();
            if (!userNameValid || !passwordValid)
            {
                return;
            }
            TryExecute(async () =>
            {
                // The trimmed name is sent and later stored, while the password is sent exactly as
                // typed.
                var userName = UserName.Value.Trim();
                var response = await authenticationService.Login(new LoginRequest
                {
                    UserName = userName,
                    Password = Password.Value,
                    AppID = (int)App.AppType,
                    FirebaseToken = Settings.CurrentFirebaseToken
                });
                // When there is no response, the generic retry message is shown and nothing is
                // stored.
                if (response == null)
                {
                    DisplayMessage.ShowMessageError(MobileResource.Common_Message_ErrorTryAgain);
                    return;
                }
                // Only these two statuses stop the sign-in; any other status goes on to store the
                // credentials and call SignedIn.
                switch (response.Status)
                {
                    case LoginStatus.RefusedByIp:
                        await NavigationService.NavigateAsync("LoginFailedByIpPopup");
                        return;
                    case LoginStatus.WrongUserNameOrPassword:
                        // The text shown is looked up from the message key that the service
                        // returned.
                        DisplayMessage.ShowMessageError(MobileResource.Get(response.MessageKey));
                        return;
                }

                // The password pages read the signed-in user's name and password from Settings;
                // Rememberme decides whether the sign-in page fills them in next time.
                Settings.Rememberme = Rememberme;
                Settings.UserName = userName;
                Settings.Password = Password.Value;
                await SignedIn(response);
            });
        }
    }
}
