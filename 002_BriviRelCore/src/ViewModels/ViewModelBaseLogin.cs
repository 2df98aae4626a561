using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using BriviRel.Service;
using Prism;
using Prism.Ioc;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>Base of the view models of the pages shown before sign-in, and the way in once the server knows the user.</summary>
    public class ViewModelBaseLogin : ViewModelBase
    {
        public ViewModelBaseLogin(INavigationService navigationService) : base(navigationService) { }

        /// <summary>
        /// The user is signed in: keeps the user, then a weak or expired password goes to
        /// ChangePasswordPage; else the notice to read at sign-in, if any, is shown before the main page.
        /// </summary>
        protected async Task SignedIn(LoginResponse user)
        {
            StaticSettings.User = user;
            FireBaseCloudMessagingHelper.SubscribedUserTopic(user.UserId);
            if (user.PasswordResult == PasswordResultTypes.WeakPassword || user.PasswordResult == PasswordResultTypes.ExpiredPassword)
            {
                await NavigationService.NavigateAsync("NavigationPage/ChangePasswordPage", new NavigationParameters
                {
                    { "IsFromAccountTab", false },
                    { "ValidateStrength", user.ValidateStrength }
                });
                return;
            }

            var notices = await PrismApplicationBase.Current.Container.Resolve<ILoginNotificationService>().GetNotificationsLogin(user.UserId) ?? new List<NotificationRespone>();
            var afterLogin = notices.FirstOrDefault(x => x.ShowType == NotificationShowType.AfterLogin);
            var whenLogin = notices.FirstOrDefault(x => x.ShowType == NotificationShowType.WhenLogin);
            if (whenLogin != null)
            {
                await NavigationService.NavigateAsync("NotificationPopupWhenLogin", new NavigationParameters
                {
                    { "Notification", whenLogin },
                    { "NotificationAfterLogin", afterLogin }
                });
                return;
            }
            await GoToMainPage(afterLogin);
        }

        /// <summary>Opens the main page in place of everything shown, then the notice to read after sign-in, if any.</summary>
        protected async Task GoToMainPage(NotificationRespone afterLogin)
        {
            var result = await NavigationService.NavigateAsync("/MainPage");
            if (!result.Success)
            {
                Logger.WriteError(nameof(GoToMainPage), result.Exception);
                return;
            }
            if (afterLogin != null)
            {
                await NavigationService.NavigateAsync("NotificationPopupAfterLogin", new NavigationParameters { { "Notification", afterLogin } });
            }
        }
    }
}
