/*
 * Checks the user name and phone number against their rules, then asks the verify-code service to
 * send a code. On success it opens VerifyCodeSMSPage with the trimmed name and phone and the
 * number of seconds the code stays valid. The validation rules are attached to the two
 * ValidatableObject fields in the constructor. SendInfo reads them before any request goes out.
 */
using System.Windows.Input;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>A forgotten password: the user's name and phone number, to which the server sends a code by SMS.</summary>
    public class ForgotPasswordPageViewModel : ViewModelBaseLogin
    {
        private readonly IVerifyCodeService verifyCodeService;

        public ForgotPasswordPageViewModel(INavigationService navigationService, IVerifyCodeService verifyCodeService) : base(navigationService)
        {
            this.verifyCodeService = verifyCodeService;
            AccountName.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = MobileResource.Login_Validate_UserName });
            PhoneNumber.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = MobileResource.Get("ForgotPassword_Validate_Phone") });
            // Only 9 to 15 ASCII digits and nothing else: "0912345678" (10 digits) passes, while a
            // leading "+", a space or a dash fails.
            PhoneNumber.Validations.Add(new ExpressionRule<string> { Expression = "^[0-9]{9,15}$", ValidationMessage = MobileResource.Get("ForgotPassword_Validate_Phone") });
            SendInfoCommand = new DelegateCommand(SendInfo);
        }

        public ValidatableObject<string> AccountName { get; } = new ValidatableObject<string>();

        public ValidatableObject<string> PhoneNumber { get; } = new ValidatableObject<string>();

        public ICommand SendInfoCommand { get; }

        private void SendInfo()
        {
            // Both fields are validated into separate variables before combining, so each shows
            // its own message; a short-circuit `&&` would skip the phone check whenever the name
            // failed.
            var accountValid = AccountName.Validate();
            var phoneValid = PhoneNumber.Validate();
            if (!accountValid || !phoneValid)
            {
                return;
            }
            TryExecute(async () =>
            {
                var request = new ForgotPasswordRequest { UserName = AccountName.Value.Trim(), PhoneNumber = PhoneNumber.Value.Trim() };
                var response = await verifyCodeService.SendCodeForgotPassword(request);
                // `!= true` catches both a null response and a false Success in one test.
                if (response?.Success != true)
                {
                    // A null response gets the generic try-again text; otherwise the server's
                    // MessageKey is looked up as a resource.
                    DisplayMessage.ShowMessageError(response == null ? MobileResource.Common_Message_ErrorTryAgain : MobileResource.Get(response.MessageKey));
                    return;
                }
                // The next page gets the trimmed values from the request, so it works with exactly
                // what the server was sent.
                await NavigationService.NavigateAsync("VerifyCodeSMSPage", new NavigationParameters
                {
                    { "AccountName", request.UserName },
                    { "PhoneNumber", request.PhoneNumber },
                    { "SecondsValid", response.SecondsValid }
                });
            });
        }
    }
}
