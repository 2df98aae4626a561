/*
 * Takes the sign-in notice and the follow-up notice from the navigation parameters. Every exit
 * goes through ClosePage, which pops the popup and goes to the main page carrying the follow-up.
 * SaveCache marks the notice read first; closing without it leaves the notice unread. IsClosePage
 * mirrors the notice's IsAllowClose, and IsSaveCache is fixed at true for the view to bind.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// A notice shown as the user signs in ("Notification"). Read: it is not shown again; skipped
    /// (where allowed): it shows at the next sign-in. Either way the main page opens next, with the
    /// notice to read after sign-in ("NotificationAfterLogin"), if any.
    /// </summary>
    public class NotificationPopupWhenLoginViewModel : ViewModelBaseLogin
    {
        private readonly ILoginNotificationService notificationService;
        private NotificationRespone notification;
        /// <summary>
        /// Passed on to GoToMainPage; it is null when sign-in brought no second notice.
        /// </summary>
        private NotificationRespone afterLogin;

        public NotificationPopupWhenLoginViewModel(INavigationService navigationService, ILoginNotificationService notificationService) : base(navigationService)
        {
            this.notificationService = notificationService;
            SaveCacheCommand = new DelegateCommand(() => TryExecute(SaveCache));
        }

        private string name;
        public string Name
        {
            get => name;
            set => SetProperty(ref name, value);
        }

        private string content;
        public string Content
        {
            get => content;
            set => SetProperty(ref content, value);
        }

        private bool isClosePage;
        public bool IsClosePage
        {
            get => isClosePage;
            set => SetProperty(ref isClosePage, value);
        }

        public bool IsSaveCache => true;

        public ICommand SaveCacheCommand { get; }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            notification = parameters.GetValue<NotificationRespone>("Notification");
            afterLogin = parameters.GetValue<NotificationRespone>("NotificationAfterLogin");
            Name = notification?.Name;
            Content = notification?.Content;
            // Only an explicit true allows closing; a null notice or a null flag gives false.
            IsClosePage = notification?.IsAllowClose == true;
        }

        /// <summary>
        /// Overrides the base close, so any close first pops this popup and then continues to the
        /// main page with afterLogin.
        /// </summary>
        protected override async Task ClosePage()
        {
            await NavigationService.GoBackAsync();
            await GoToMainPage(afterLogin);
        }

        private async Task SaveCache()
        {
            // Uses StaticSettings.User for the id. Without a user or a notice, the mark is skipped
            // but the page still closes.
            if (notification != null && StaticSettings.User != null)
            {
                await notificationService.MarkRead(new NotificationReadRequest { UserId = StaticSettings.User.UserId, NotificationId = notification.Id });
            }
            await ClosePage();
        }
    }
}
