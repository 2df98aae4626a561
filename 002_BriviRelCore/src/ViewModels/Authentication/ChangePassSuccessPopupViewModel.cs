/*
 * Backs the popup shown after a password change. It counts down once per second on the button
 * label, then logs the user out; pressing the button logs out at once. Logout clears session
 * state, unsubscribes from push topics, zeroes the alert count and resets navigation to the login
 * page.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BriviRel.Core.ViewModels.Authentication
{
    public class ChangePassSuccessPopupViewModel : ViewModelBaseLogin
    {
        public ICommand LoginAgainCommand { get; }
        public ChangePassSuccessPopupViewModel(INavigationService navigationService) :base(navigationService)
        {
            LoginAgainCommand = new DelegateCommand(LoginAgain);
        }

        private string message = MobileResource.ChangePassword_Message_LogoutDevice;
        public string Message
        {
            get => message;
            set => SetProperty(ref message, value);
        }

        private string buttonText = $"{MobileResource.ChangePassword_Message_LoginAgain}({HostConfigurationHelper.AutoLogoutCountDown.ToString()})";
        public string ButtonText
        {
            get => buttonText;
            set => SetProperty(ref buttonText, value);
        }

        /// <summary>
        /// Seeded from the host configuration and decremented once per timer tick by
        /// CheckTimeGoBack.
        /// </summary>
        private int autoLogoutCountDown = HostConfigurationHelper.AutoLogoutCountDown;
        public int AutoLogoutCountDown
        {
            get => autoLogoutCountDown;
            set => SetProperty(ref autoLogoutCountDown, value);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            StartAutoLogoutCountDown();
        }

        /// <summary>
        /// Set by LoginAgain so the running timer stops on its next tick instead of starting a
        /// second logout.
        /// </summary>
        private bool isLoggingOut;

        private void LoginAgain()
        {
            isLoggingOut = true;
            SafeExecute(async () => 
            {
                await Logout();
            });
        }

        public async Task Logout()
        {
            //Xóa thông tin trong CurrentUser
            StaticSettings.ClearStaticSettings();

            //Hủy nhắn tin
            FireBaseCloudMessagingHelper.UnSubscribedUserTopic();

            //Xóa Alert
            GlobalResources.Current.TotalAlert = 0;
            var param = new NavigationParameters();
            param.Add("Logout", true);
            // The leading slash makes this an absolute navigation that replaces the whole stack,
            // and the Logout flag is passed along to the login page.
            await NavigationService.NavigateAsync("/LoginPage", param);
        }

        private void StartAutoLogoutCountDown()
        {
            Device.StartTimer(TimeSpan.FromSeconds(1), CheckTimeGoBack);
        }

        /// <summary>
        /// Timer callback; returning false stops the Device timer. The label shows the value before
        /// it is decremented. Starting at 3, the ticks show 3, 2, 1, 0 and -1, and logout runs on
        /// the fifth tick, about five seconds in.
        /// </summary>
        private bool CheckTimeGoBack()
        {
            if (isLoggingOut)
            {
                return false;
            }
            ButtonText = $"{MobileResource.ChangePassword_Message_LoginAgain} ({AutoLogoutCountDown.ToString()})";

            if (AutoLogoutCountDown < 0)
            {
                LoginAgain();
                return false;
            }
            else
            {
                AutoLogoutCountDown -= 1;
                return true;
            }
        }
    }
}
