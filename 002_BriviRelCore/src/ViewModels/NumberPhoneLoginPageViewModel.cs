/*
 * Validates a phone number, asks the server to send a one-time code to it, and on success moves to
 * VerifyOTPSmsPage with the number and how long the code stays valid. Both code commands run the
 * same SendOtp, and IsOTPZalo is not read there. The Zalo command only opens the Zalo site. Server
 * errors are shown on the number's field, not in a dialog.
 */
using System;
using System.Windows.Input;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;

namespace BriviRel.Core.ViewModels
{
    /// <summary>Sign-in by phone number: the server sends a one-time code by SMS (or through Zalo), which VerifyOTPSmsPage takes.</summary>
    public class NumberPhoneLoginPageViewModel : ViewModelBaseLogin
    {
        private readonly IVerifyCodeService verifyCodeService;

        public NumberPhoneLoginPageViewModel(INavigationService navigationService, IVerifyCodeService verifyCodeService) : base(navigationService)
        {
            this.verifyCodeService = verifyCodeService;
            NumberPhone.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = MobileResource.Get("ForgotPassword_Validate_Phone") });
            // Ten digits starting with 0: "0912345678" passes, while "912345678" and
            // "+84912345678" fail. Both rules share one message.
            NumberPhone.Validations.Add(new ExpressionRule<string> { Expression = "^0[0-9]{9}$", ValidationMessage = MobileResource.Get("ForgotPassword_Validate_Phone") });
            PushOTPSMSPageCommand = new DelegateCommand(SendOtp);
            PushOTPPageCommand = new DelegateCommand(SendOtp);
            PushZaloPageCommand = new DelegateCommand(() => Device.OpenUri(new Uri("https://zalo.me/")));
        }

        public ValidatableObject<string> NumberPhone { get; } = new ValidatableObject<string>();

        /// <summary>Whether the code comes through Zalo rather than by SMS.</summary>
        private bool isOTPZalo;
        public bool IsOTPZalo
        {
            get => isOTPZalo;
            set => SetProperty(ref isOTPZalo, value);
        }

        public ICommand PushOTPSMSPageCommand { get; }

        public ICommand PushOTPPageCommand { get; }

        public ICommand PushZaloPageCommand { get; }

        private void SendOtp()
        {
            if (!NumberPhone.Validate())
            {
                return;
            }
            TryExecute(async () =>
            {
                // Trimmed before sending; the value was validated as typed.
                var phoneNumber = NumberPhone.Value.Trim();
                var response = await verifyCodeService.SendOtpLogin(phoneNumber);
                if (response?.Success != true)
                {
                    // With no response the generic retry message is shown; otherwise the server's
                    // MessageKey is looked up in the resources.
                    NumberPhone.ErrorFirst = response == null ? MobileResource.Common_Message_ErrorTryAgain : MobileResource.Get(response.MessageKey);
                    NumberPhone.IsNotValid = true;
                    return;
                }
                // The trimmed number is the one sent on, along with the server's SecondsValid.
                await NavigationService.NavigateAsync("VerifyOTPSmsPage", new NavigationParameters
                {
                    { "PhoneNumber", phoneNumber },
                    { "SecondsValid", response.SecondsValid }
                });
            });
        }
    }
}
