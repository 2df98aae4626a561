/*
 * Checks the one-time code sent by text message to a phone number and signs the user in with it.
 * Initialize takes the number and the code's lifetime from the navigation parameters and starts a
 * countdown that fills TimeRequest. SignIn refuses an empty or expired code, sends it to
 * LoginByOtp and passes a successful reply to SignedIn. GetOtpAgain asks for a fresh code and
 * restarts the countdown. Both server calls run through TryExecute, so a second tap while one is
 * running is ignored.
 */
using System.Windows.Input;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>The one-time code for a sign-in by phone number: a good code signs the user in.</summary>
    public class VerifyOTPSmsPageViewModel : ViewModelBaseLogin
    {
        private readonly IVerifyCodeService verifyCodeService;
        private readonly CodeCountDown countDown;
        private string phoneNumber;

        public VerifyOTPSmsPageViewModel(INavigationService navigationService, IVerifyCodeService verifyCodeService) : base(navigationService)
        {
            this.verifyCodeService = verifyCodeService;
            // Each value the countdown reports becomes the label text; for example, 45 shows as
            // "45s".
            countDown = new CodeCountDown(seconds => TimeRequest = $"{seconds}s");
            OtpSms.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = MobileResource.Get("VerifyCodeMS_Validate_Code") });
            PushMainPageCommand = new DelegateCommand(SignIn);
            GetOTPAgainCommand = new DelegateCommand(GetOtpAgain);
        }

        public ValidatableObject<string> OtpSms { get; } = new ValidatableObject<string>();

        private string timeRequest;
        public string TimeRequest
        {
            get => timeRequest;
            set => SetProperty(ref timeRequest, value);
        }

        public ICommand PushMainPageCommand { get; }

        public ICommand GetOTPAgainCommand { get; }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            phoneNumber = parameters.GetValue<string>("PhoneNumber");
            // SignIn reads this countdown to decide whether the code has expired.
            countDown.Start(parameters.GetValue<int>("SecondsValid"));
        }

        /// <summary>
        /// Stops the countdown when the page is torn down, so it no longer writes TimeRequest.
        /// </summary>
        public override void OnDestroy() => countDown.Stop();

        private void SignIn()
        {
            if (!OtpSms.Validate())
            {
                return;
            }
            // An expired code is rejected on the device without calling the server, and it is
            // shown as the field's error.
            if (countDown.SecondsLeft <= 0)
            {
                OtpSms.ErrorFirst = MobileResource.Get("VerifyCodeMS_Message_CodeExpired");
                OtpSms.IsNotValid = true;
                return;
            }
            TryExecute(async () =>
            {
                var response = await verifyCodeService.LoginByOtp(new VerifyCodeRequest
                {
                    PhoneNumber = phoneNumber,
                    Code = OtpSms.Value.Trim(),
                    AppID = (int)App.AppType,
                    FirebaseToken = Settings.CurrentFirebaseToken
                });
                // A null reply gets the generic try-again text, and any other failure shows the
                // text for the server's MessageKey.
                if (response == null || response.Status != LoginStatus.Success)
                {
                    OtpSms.ErrorFirst = response == null ? MobileResource.Common_Message_ErrorTryAgain : MobileResource.Get(response.MessageKey);
                    OtpSms.IsNotValid = true;
                    return;
                }
                // The countdown is stopped before SignedIn navigates away.
                countDown.Stop();
                Settings.UserName = response.UserName;
                await SignedIn(response);
            });
        }

        private void GetOtpAgain()
        {
            TryExecute(async () =>
            {
                var response = await verifyCodeService.SendOtpLogin(phoneNumber);
                if (response?.Success == true)
                {
                    // The old entry is cleared, and the countdown restarts with the lifetime the
                    // server gives the new code.
                    OtpSms.Value = string.Empty;
                    countDown.Start(response.SecondsValid);
                }
                else
                {
                    // A failed resend shows a message box instead of marking the code field.
                    DisplayMessage.ShowMessageError(response == null ? MobileResource.Common_Message_ErrorTryAgain : MobileResource.Get(response.MessageKey));
                }
            });
        }
    }
}
