using BriviRel.Entities;
using BriviRel.Service;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// Signs the remembered user in again without the form, behind the launch image. When the
    /// server refuses or gives no answer, the sign-in page is shown with the remembered user.
    /// </summary>
    public class ReLoginPageViewModel : ViewModelBaseLogin
    {
        private readonly IAuthenticationService authenticationService;

        public ReLoginPageViewModel(INavigationService navigationService, IAuthenticationService authenticationService) : base(navigationService)
        {
            this.authenticationService = authenticationService;
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            SafeExecute(async () =>
            {
                var response = await authenticationService.Login(new LoginRequest
                {
                    UserName = Settings.UserName,
                    Password = Settings.Password,
                    AppID = (int)App.AppType,
                    FirebaseToken = Settings.CurrentFirebaseToken
                });
                if (response?.Status == LoginStatus.Success)
                {
                    await SignedIn(response);
                }
                else
                {
                    await NavigationService.NavigateAsync("/LoginPage", new NavigationParameters { { "ReLoginFailed", true } });
                }
            });
        }
    }
}
