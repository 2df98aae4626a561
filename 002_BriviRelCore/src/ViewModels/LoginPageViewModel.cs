using System.Windows.Input;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>Sign-in with a user name and password.</summary>
    public class LoginPageViewModel : ViewModelBaseLogin
    {
        public LoginPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            UserName.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = MobileResource.Login_Validate_UserName });
            Password.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = MobileResource.Login_Validate_Password });
            LoginCommand = new DelegateCommand(Login);
        }

        public ValidatableObject<string> UserName { get; } = new ValidatableObject<string>();

        public ValidatableObject<string> Password { get; } = new ValidatableObject<string>();

        private bool rememberme;
        public bool Rememberme
        {
            get => rememberme;
            set => SetProperty(ref rememberme, value);
        }

        public ICommand LoginCommand { get; }

        private void Login()
        {
            var userNameValid = UserName.Validate();
            var passwordValid = Password.Validate();
            if (!userNameValid || !passwordValid)
            {
                return;
            }
        }
    }
}
