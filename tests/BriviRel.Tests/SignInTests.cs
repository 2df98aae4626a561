/*
 * Runs the sign-in flows of the app end to end on the headless platform, against a server started
 * for each test. StartAsync must come first in every test: it starts the server, points the app at
 * it, and clears the stored and static settings, leftover popups and queued dialog answers before
 * starting the app. Each test then reads the page on top through Shown and its view model through
 * ViewModel, runs commands, and polls with Until. Codes sent by SMS are read from the server's
 * outbox. Dialogs are answered by queuing values in HeadlessPlatform.Answers before the command
 * that asks for them.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ApiServer;
using BriviRel.Core;
using BriviRel.Core.Helpers;
using BriviRel.Core.Models;
using BriviRel.Core.Resources;
using BriviRel.Core.ViewModels;
using BriviRel.Core.ViewModels.Authentication;
using BriviRel.Core.Views;
using BriviRel.Utilities;
using Prism.Ioc;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;

namespace BriviRel.Tests
{
    /// <summary>The jobs of area 1: sign-in by password or phone, forgotten password, language, consultation, notices.</summary>
    public class SignInTests
    {
        /// <summary>
        /// Base address of the server started by StartAsync; SmsTo and the consultation check
        /// append their paths directly to it, so it must end with a slash for those paths to form.
        /// </summary>
        private string server;
        /// <summary>
        /// The running app; tests that restart it replace this value, so Shown follows the newest
        /// instance.
        /// </summary>
        private Application app;

        private async Task StartAsync()
        {
            server = await ApiServerHost.StartAsync();
            // Set before AppHost.Start below, so that the app started afterwards uses this server.
            Environment.SetEnvironmentVariable("BRIVIREL_API_URL", server);
            AppHost.ClearSettings();
            StaticSettings.ClearStaticSettings();
            // The popup stack is a shared instance and may still hold popups from an earlier test.
            await PopupNavigation.Instance.PopAllAsync();
            // Answers left unused by an earlier test would otherwise answer this test's dialogs.
            HeadlessPlatform.Answers.Clear();
            app = AppHost.Start();
        }

        private Page Shown => HeadlessPlatform.Invoke(() => PopupNavigation.Instance.PopupStack.LastOrDefault() ?? AppHost.Shown(app));

        /// <summary>
        /// The cast runs on the platform's thread through HeadlessPlatform.Invoke and throws if the
        /// page on top has a view model of another type.
        /// </summary>
        private T ViewModel<T>() => HeadlessPlatform.Invoke(() => (T)Shown.BindingContext);

        private static Task Until(Func<bool> condition) => AppHost.Until(condition, 10000);

        private async Task<string> SmsTo(string phoneNumber)
        {
            using var client = new HttpClient();
            // The outbox returns the code as a JSON string; Trim removes its surrounding quotes.
            return (await client.GetStringAsync($"{server}api/sms/outbox?phoneNumber={phoneNumber}")).Trim('"');
        }

        private bool MainPageShown => HeadlessPlatform.Invoke(() => app.MainPage is MainPage);

        private async Task SignIn(string userName, string password, bool remember = false)
        {
            var login = ViewModel<LoginPageViewModel>();
            login.UserName.Value = userName;
            login.Password.Value = password;
            login.Rememberme = remember;
            login.LoginCommand.Execute(null);
            // Waits for the busy flag to clear, so the sign-in attempt has finished before the
            // caller checks its result.
            await Until(() => !login.IsBusy);
        }

        [Fact]
        public async Task SignInWithPasswordKeepsTheUserAndOpensTheMainPage()
        {
            await StartAsync();

            await SignIn("demo", "Fleet@2024", remember: true);

            await Until(() => MainPageShown);
            Assert.Equal("Nguyễn Văn An", StaticSettings.User.FullName);
            // With remember set, both the user name and the password are kept in Settings.
            Assert.Equal("demo", Settings.UserName);
            Assert.Equal("Fleet@2024", Settings.Password);

            // Remembered: the next start signs in again by itself.
            app = AppHost.Start();
            await Until(() => MainPageShown);
        }

        [Fact]
        public async Task SignInAnswersEmptyFieldsAndAWrongPasswordOnTheSignInPage()
        {
            await StartAsync();
            var login = ViewModel<LoginPageViewModel>();

            // An empty password is caught on the page: the password field gets its validation
            // message and the user name stays valid.
            await SignIn("demo", "");
            Assert.Equal(MobileResource.Login_Validate_Password, login.Password.ErrorFirst);
            Assert.False(login.UserName.IsNotValid);

            await SignIn("demo", "wrong");
            // A wrong password reaches the server; its message, with the Error prefix, is the last
            // one the headless platform showed, and no user is kept.
            Assert.Equal("Error: The user name or password is incorrect.", HeadlessPlatform.Shown.Last());
            Assert.IsType<LoginPage>(Shown);
            Assert.Null(StaticSettings.User);
        }

        [Fact]
        public async Task WeakPasswordAsksForANewOneOrKeepsItThenOpensTheMainPage()
        {
            await StartAsync();

            // This account's password counts as weak, so sign-in leads to the change-password
            // page, which offers a button to keep the old one.
            await SignIn("weak", "123456");

            await Until(() => Shown is ChangePasswordPage);
            var change = ViewModel<ChangePasswordPageViewModel>();
            Assert.True(change.ElementStatusCalculate.IsShowKeepOldPasswordButton);
            // The confirmation answer is queued before the command that asks for it.
            HeadlessPlatform.Answers.Enqueue(true);
            change.KeepOldPasswordCommand.Execute();
            await Until(() => MainPageShown);
        }

        [Fact]
        public async Task SignInRefusedByAddressShowsThePopupThatCloses()
        {
            await StartAsync();

            // This account is refused by its address, which shows a popup instead of the main
            // page.
            await SignIn("office", "Office@2024");

            await Until(() => Shown is LoginFailedByIpPopup);
            ViewModel<LoginFailedByIpPopupViewModel>().CloseCommand.Execute(null);
            await Until(() => Shown is LoginPage);
        }

        [Fact]
        public async Task SignInByPhoneNumberWithTheCodeSentBySms()
        {
            await StartAsync();

            ViewModel<LoginPageViewModel>().OpenLoginFragmentCommand.Execute(null);
            await Until(() => Shown is LoginPreviewFeaturesPage);
            var preview = ViewModel<LoginPreviewFeaturesPageViewModel>();
            // The preview's items load asynchronously, so more than one must be present before the
            // phone sign-in item is looked up.
            await Until(() => preview.Items.Count > 1);
            preview.NavigateCommand.Execute(new ItemTappedEventArgs(preview.Items.First(x => x.Url.EndsWith("NumberPhoneLoginPage"))));
            await Until(() => Shown is NumberPhoneLoginPage);
            var phone = ViewModel<NumberPhoneLoginPageViewModel>();
            phone.NumberPhone.Value = "0901000001";
            phone.PushOTPSMSPageCommand.Execute(null);
            await Until(() => Shown is VerifyOTPSmsPage);

            var otp = ViewModel<VerifyOTPSmsPageViewModel>();
            // The code typed is the one the server put in its outbox for this number.
            otp.OtpSms.Value = await SmsTo("0901000001");
            otp.PushMainPageCommand.Execute(null);

            await Until(() => MainPageShown);
            // Signing in by phone number ends with the demo user signed in.
            Assert.Equal("demo", StaticSettings.User.UserName);
        }

        [Fact]
        public async Task ForgottenPasswordIsResetWithTheCodeSentBySms()
        {
            await StartAsync();

            ViewModel<LoginPageViewModel>().ForgotPasswordCommand.Execute(null);
            await Until(() => Shown is ForgotPasswordPage);
            var forgot = ViewModel<ForgotPasswordPageViewModel>();
            forgot.AccountName.Value = "demo";
            forgot.PhoneNumber.Value = "0901000001";
            forgot.SendInfoCommand.Execute(null);
            await Until(() => Shown is VerifyCodeSMSPage);
            var verify = ViewModel<VerifyCodeSMSPageViewModel>();
            verify.Code.Value = await SmsTo("0901000001");
            verify.VerifyCodeCommand.Execute(null);
            await Until(() => Shown is ChangePasswordForgotPage);

            var change = ViewModel<ChangePasswordForgotPageViewModel>();
            change.PasswordChangeValidation.NewPassword.Value = "NewFleet@2025";
            change.PasswordChangeValidation.ConfirmNewPassword.Value = "NewFleet@2025";
            // Validation is run explicitly here before the button state is checked.
            change.ValidateNewPassCommand.Execute(null);
            await Until(() => change.ElementStatusCalculate.IsEnabledChangePassButton);
            change.ChangePasswordCommand.Execute();
            await Until(() => Shown is ChangePassSuccessPopup);
            // The popup counts down and signs out by itself; the test waits for the end: six
            // seconds and more on a loaded machine.
            var success = ViewModel<ChangePassSuccessPopupViewModel>();
            await AppHost.Until(() => success.AutoLogoutCountDown < 0, 20000);
            await Until(() => Shown is LoginPage);

            // Clears the popup stack so the sign-in page can be used for the next sign-in.
            await PopupNavigation.Instance.PopAllAsync();
            // Signing in with the new password shows that the change reached the server.
            await SignIn("demo", "NewFleet@2025");
            await Until(() => MainPageShown);
        }

        [Fact]
        public async Task ANewPasswordTypedInBothBoxesIsChangedAndTheButtonSignsOutOnce()
        {
            await StartAsync();
            await SignIn("weak", "123456", remember: true);
            await Until(() => Shown is ChangePasswordPage);

            var change = ViewModel<ChangePasswordPageViewModel>();
            change.PasswordChangeValidation.OldPassword.Value = "123456";
            change.PasswordChangeValidation.NewPassword.Value = "NewWeak@2025";
            change.PasswordChangeValidation.ConfirmNewPassword.Value = "NewWeak@2025";
            await Until(() => change.ElementStatusCalculate.IsEnabledChangePassButton);
            change.ChangePasswordCommand.Execute();
            await Until(() => Shown is ChangePassSuccessPopup);
            // Signs out through the popup's button instead of waiting for its countdown.
            ViewModel<ChangePassSuccessPopupViewModel>().LoginAgainCommand.Execute(null);
            await Until(() => Shown is LoginPage);

            await PopupNavigation.Instance.PopAllAsync();
            // Signing in with the new password shows that it took effect.
            await SignIn("weak", "NewWeak@2025");
            await Until(() => MainPageShown);
            // Past the end of the popup's countdown, the user stays signed in.
            await Task.Delay(TimeSpan.FromSeconds(HostConfigurationHelper.AutoLogoutCountDown + 3));
            Assert.True(MainPageShown);
        }

        [Fact]
        public async Task AForgottenPasswordTypedInBothBoxesEnablesTheChange()
        {
            await StartAsync();

            ViewModel<LoginPageViewModel>().ForgotPasswordCommand.Execute(null);
            await Until(() => Shown is ForgotPasswordPage);
            var forgot = ViewModel<ForgotPasswordPageViewModel>();
            forgot.AccountName.Value = "demo";
            forgot.PhoneNumber.Value = "0901000001";
            forgot.SendInfoCommand.Execute(null);
            await Until(() => Shown is VerifyCodeSMSPage);
            var verify = ViewModel<VerifyCodeSMSPageViewModel>();
            verify.Code.Value = await SmsTo("0901000001");
            verify.VerifyCodeCommand.Execute(null);
            await Until(() => Shown is ChangePasswordForgotPage);

            var change = ViewModel<ChangePasswordForgotPageViewModel>();
            change.PasswordChangeValidation.NewPassword.Value = "NewFleet@2025";
            change.PasswordChangeValidation.ConfirmNewPassword.Value = "NewFleet@2025";
            // Unlike the reset above, ValidateNewPassCommand is not run here: typing in both boxes
            // alone must enable the button.
            await Until(() => change.ElementStatusCalculate.IsEnabledChangePassButton);
        }

        [Fact]
        public async Task ChangingTheLanguageShowsTheTextsInIt()
        {
            await StartAsync();

            ViewModel<LoginPageViewModel>().PushtoLanguageCommand.Execute(null);
            await Until(() => Shown is LanguagePage);
            var languages = ViewModel<LanguagePageViewModel>();
            // Languages load asynchronously, so the list must be filled before Vietnamese is
            // chosen from it.
            await Until(() => languages.LanguageResponeCollection.Count > 0);
            languages.SelectedCommand.Execute(new ItemTappedEventArgs(languages.LanguageResponeCollection.First(x => x.CodeName == CultureCountry.Vietnamese)));

            // Waits for the sign-in page to come back with its language set, not only for the page
            // itself.
            await Until(() => Shown is LoginPage && ((LoginPageViewModel)Shown.BindingContext).Language != null);
            Assert.Equal(CultureCountry.Vietnamese, Settings.CurrentLanguage);
            Assert.Equal("Tiếng Việt", ViewModel<LoginPageViewModel>().Language.Description);
            // Texts gathers the button texts on the page, so some button must show this Vietnamese
            // text.
            Assert.Contains(Texts(Shown), x => x == "Đăng nhập");
        }

        [Fact]
        public async Task ConsultationRequestReachesTheServer()
        {
            await StartAsync();

            ViewModel<LoginPageViewModel>().PushtoRegisterSupportCommand.Execute(null);
            await Until(() => Shown is RegisterConsultPage);
            var consult = ViewModel<RegisterConsultPageViewModel>();
            // Waits until the province list is shown before the form is filled.
            await Until(() => consult.IsVisibleProvinces);
            consult.FullName.Value = "Đỗ Minh";
            consult.PhoneNumber.Value = "0912345678";
            // Each answer is queued just before the command whose picker takes it, so the
            // transport type and the province each receive the intended value.
            HeadlessPlatform.Answers.Enqueue("Xe tải / Truck");
            consult.CallPopupTransportTypeCommand.Execute(null);
            HeadlessPlatform.Answers.Enqueue("Đà Nẵng");
            consult.CallComboboxProvinceCommand.Execute(null);
            await Until(() => consult.ProvinceItem != null && consult.TransportTypeItem != null);
            consult.RegiserConsultCommand.Execute(null);

            // Sending the request returns to the sign-in page.
            await Until(() => Shown is LoginPage);
            using var client = new HttpClient();
            // The server returns the requests it kept as JSON text; the checks look for the chosen
            // ids as exact substrings, so key casing and spacing matter.
            var kept = await client.GetStringAsync($"{server}api/consult/requests");
            Assert.Contains("\"provinceID\":48", kept);
            Assert.Contains("\"transportTypeID\":1", kept);
        }

        [Fact]
        public async Task NoticesShowAtSignInAndOverTheMainPageUntilRead()
        {
            await StartAsync();

            await SignIn("driver", "Driver@2024");

            // This account has notices: one popup appears at sign-in, then another over the main
            // page.
            await Until(() => Shown is NotificationPopupWhenLogin);
            // Saving marks the sign-in notice as read, which the restart below depends on.
            ViewModel<NotificationPopupWhenLoginViewModel>().SaveCacheCommand.Execute(null);
            await Until(() => Shown is NotificationPopupAfterLogin);
            Assert.True(MainPageShown);
            var after = ViewModel<NotificationPopupAfterLoginViewModel>();
            Assert.True(after.IsFormContent);
            after.ClosePageCommand.Execute(null);
            // Closing the notice empties the popup stack.
            await Until(() => PopupNavigation.Instance.PopupStack.Count == 0);

            // The notice read at sign-in is not shown again; the skipped one is.
            app = AppHost.Start();
            await SignIn("driver", "Driver@2024");
            await Until(() => Shown is NotificationPopupAfterLogin);
        }

        /// <summary>
        /// Walks the logical tree depth first, parent before children, and yields the text of each
        /// Button it meets; other elements only pass the walk on to their children.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<string> Texts(Element element)
        {
            if (element is Button button)
            {
                yield return button.Text;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                foreach (var text in Texts(child))
                {
                    yield return text;
                }
            }
        }
    }
}
