/*
 * Backs a popup whose only action, the close command, navigates back through the base view model's
 * SafeExecute to dismiss it.
 */
using Prism.Commands;
using Prism.Navigation;
using System.Windows.Input;

namespace BriviRel.Core.ViewModels.Authentication
{
    public class LoginFailedByIpPopupViewModel : ViewModelBaseLogin
    {
        public ICommand CloseCommand { get; }
        public LoginFailedByIpPopupViewModel(INavigationService navigationService) : base(navigationService)
        {
            CloseCommand = new DelegateCommand(Close);
        }

        private void Close()
        {
            SafeExecute(async () => await NavigationService.GoBackAsync());
        }
    }
}
