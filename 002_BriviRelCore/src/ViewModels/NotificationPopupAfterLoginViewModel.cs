/*
 * Shows the notice passed as "Notification" over the main page. Its one button marks the notice
 * read for the current user and then closes the page. Initialize fills Name and Content, and
 * IsFormContent is true only when there is content.
 */
using System.Windows.Input;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>A notice shown over the main page after sign-in ("Notification"); read, it is not shown again.</summary>
    public class NotificationPopupAfterLoginViewModel : ViewModelBase
    {
        private readonly ILoginNotificationService notificationService;
        private NotificationRespone notification;

        public NotificationPopupAfterLoginViewModel(INavigationService navigationService, ILoginNotificationService notificationService) : base(navigationService)
        {
            this.notificationService = notificationService;
            // The popup closes even with no notice or no user; only the read mark is skipped. It
            // closes whatever MarkRead returns.
            SaveCacheCommand = new DelegateCommand(() => TryExecute(async () =>
            {
                if (notification != null && UserInfo != null)
                {
                    await notificationService.MarkRead(new NotificationReadRequest { UserId = UserInfo.UserId, NotificationId = notification.Id });
                }
                await NavigationService.GoBackAsync();
            }));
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

        private bool isFormContent;
        public bool IsFormContent
        {
            get => isFormContent;
            set => SetProperty(ref isFormContent, value);
        }

        public ICommand SaveCacheCommand { get; }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // With the parameter missing, Name and Content stay null and IsFormContent is false.
            notification = parameters.GetValue<NotificationRespone>("Notification");
            Name = notification?.Name;
            Content = notification?.Content;
            IsFormContent = !string.IsNullOrEmpty(Content);
        }
    }
}
