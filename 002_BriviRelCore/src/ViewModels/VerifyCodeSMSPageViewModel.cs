/*
 * Drives the SMS code step of password recovery. Initialize reads the account name, phone number
 * and validity seconds and starts CodeCountDown. Its OnTick callback switches between the verify
 * button and the resend button and updates TimeNotice. VerifyCode validates the entry locally,
 * checks it with the service and, on success, stops the countdown and opens the next page.
 * ResendCode asks for a new code and restarts the countdown with the seconds the server returns.
 * OnDestroy stops the countdown when the page goes away.
 */
using System.Windows.Input;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The code sent by SMS for a forgotten password: checked while it holds, else sent again. A
    /// good code opens ChangePasswordForgotPage for the user's new password.
    /// </summary>
    public class VerifyCodeSMSPageViewModel : ViewModelBaseLogin
    {
        private readonly IVerifyCodeService verifyCodeService;
        /// <summary>
        /// Created once with OnTick as its callback, and restarted for every code that is sent.
        /// </summary>
        private readonly CodeCountDown countDown;
        /// <summary>
        /// Set in Initialize and sent with every check and resend.
        /// </summary>
        private string accountName;
        private string phoneNumber;

        public VerifyCodeSMSPageViewModel(INavigationService navigationService, IVerifyCodeService verifyCodeService) : base(navigationService)
        {
            this.verifyCodeService = verifyCodeService;
            countDown = new CodeCountDown(OnTick);
            // An empty code fails locally, before any service call is made.
            Code.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = MobileResource.Get("VerifyCodeMS_Validate_Code") });
            VerifyCodeCommand = new DelegateCommand(VerifyCode);
            ResendCodeCommand = new DelegateCommand(ResendCode);
        }

        public ValidatableObject<string> Code { get; } = new ValidatableObject<string>();

        private string timeNotice;
        public string TimeNotice
        {
            get => timeNotice;
            set => SetProperty(ref timeNotice, value);
        }

        private bool isVisibleButtonVerifyCode = true;
        public bool IsVisibleButtonVerifyCode
        {
            get => isVisibleButtonVerifyCode;
            set => SetProperty(ref isVisibleButtonVerifyCode, value);
        }

        private bool isVisibleButtonResend;
        public bool IsVisibleButtonResend
        {
            get => isVisibleButtonResend;
            set => SetProperty(ref isVisibleButtonResend, value);
        }

        public ICommand VerifyCodeCommand { get; }

        public ICommand ResendCodeCommand { get; }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            accountName = parameters.GetValue<string>("AccountName");
            phoneNumber = parameters.GetValue<string>("PhoneNumber");
            // The first countdown starts from the seconds passed in by the page that requested the
            // code.
            countDown.Start(parameters.GetValue<int>("SecondsValid"));
        }

        /// <summary>
        /// Stopping here keeps OnTick from updating the view model after its page is gone.
        /// </summary>
        public override void OnDestroy() => countDown.Stop();

        private void OnTick(int secondsLeft)
        {
            // The two buttons are always opposites: at zero or below, verify hides and resend
            // shows. With 45 seconds left, TimeNotice is formatted with the phone number as {0}
            // and 45 as {1}.
            IsVisibleButtonVerifyCode = secondsLeft > 0;
            IsVisibleButtonResend = secondsLeft <= 0;
            TimeNotice = secondsLeft > 0
                ? string.Format(MobileResource.Get("VerifyCodeMS_Message_TimeNotice"), phoneNumber, secondsLeft)
                : MobileResource.Get("VerifyCodeMS_Message_CodeExpired");
        }

        private void VerifyCode()
        {
            if (!Code.Validate())
            {
                return;
            }
            TryExecute(async () =>
            {
                // The code is trimmed, so spaces typed or pasted around it do not make it fail.
                var response = await verifyCodeService.CheckVerifyCodeForgotPassword(new VerifyCodeRequest { UserName = accountName, PhoneNumber = phoneNumber, Code = Code.Value.Trim() });
                // A null response, and a Success that is false or null, all count as failure. The
                // message comes from the response's MessageKey, or is a generic retry text when
                // there is no response at all.
                if (response?.Success != true)
                {
                    Code.ErrorFirst = response == null ? MobileResource.Common_Message_ErrorTryAgain : MobileResource.Get(response.MessageKey);
                    Code.IsNotValid = true;
                    return;
                }
                // Stopped before navigating, so no more ticks change this page while the new
                // password is set.
                countDown.Stop();
                // The response's ValidateStrength is passed on with the account name.
                await NavigationService.NavigateAsync("ChangePasswordForgotPage", new NavigationParameters
                {
                    { "AccountName", accountName },
                    { "ValidateStrength", response.ValidateStrength }
                });
            });
        }

        private void ResendCode()
        {
            TryExecute(async () =>
            {
                var response = await verifyCodeService.SendCodeForgotPassword(new ForgotPasswordRequest { UserName = accountName, PhoneNumber = phoneNumber });
                if (response?.Success != true)
                {
                    // A failed resend leaves the current countdown and entry as they are.
                    DisplayMessage.ShowMessageError(response == null ? MobileResource.Common_Message_ErrorTryAgain : MobileResource.Get(response.MessageKey));
                    return;
                }
                // The old entry is cleared because it cannot match the new code.
                Code.Value = string.Empty;
                // The countdown restarts from the server's seconds.
                countDown.Start(response.SecondsValid);
            });
        }
    }
}
