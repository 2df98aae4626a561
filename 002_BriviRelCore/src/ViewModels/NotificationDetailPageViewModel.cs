/*
 * Shows one notice that arrives as the "Notification" parameter and saves its attached file on
 * request. Initialize keeps the notice in a field that DownloadFile reads later, so a download
 * with no notice set does nothing. FileAttach wraps the notice in a one-item list only when it has
 * a file.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Input;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Essentials;

namespace BriviRel.Core.ViewModels
{
    /// <summary>One notice ("Notification"): its title, its content and its attached file, which can be downloaded.</summary>
    public class NotificationDetailPageViewModel : ViewModelBase
    {
        private readonly INotificationService notificationService;
        private NotificationRespone notification;

        public NotificationDetailPageViewModel(INavigationService navigationService, INotificationService notificationService) : base(navigationService)
        {
            this.notificationService = notificationService;
            // The command parameter is ignored; the download always uses the stored notice.
            DowloadFileCommand = new DelegateCommand<object>(file => DownloadFile());
        }

        private string title;
        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }

        private string content;
        /// <summary>The notice as HTML.</summary>
        public string Content
        {
            get => content;
            set => SetProperty(ref content, value);
        }

        private List<NotificationRespone> fileAttach;
        /// <summary>The notice, listed once when it has a file to download; null when it has none.</summary>
        public List<NotificationRespone> FileAttach
        {
            get => fileAttach;
            set => SetProperty(ref fileAttach, value);
        }

        public ICommand DowloadFileCommand { get; }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Without this parameter, Title, Content and FileAttach stay null.
            if (parameters.TryGetValue("Notification", out notification))
            {
                Title = notification.Title;
                Content = notification.Content;
                FileAttach = string.IsNullOrEmpty(notification.FileAttach) ? null : new List<NotificationRespone> { notification };
            }
        }

        /// <summary>Saves the attached file in the app's folder, named after the notice.</summary>
        private void DownloadFile()
        {
            // A missing notice or an empty file reference returns before any server call.
            if (string.IsNullOrEmpty(notification?.FileAttach))
            {
                return;
            }
            TryExecute(async () =>
            {
                var bytes = await notificationService.DownloadFile(notification.FileAttach);
                // A null download shows the retry error, and no file is written.
                if (bytes == null)
                {
                    DisplayMessage.ShowMessageError(MobileResource.Common_Message_ErrorTryAgain);
                    return;
                }
                // The name is built from the Id alone, so downloading the same notice again
                // overwrites the earlier copy.
                var path = Path.Combine(FileSystem.CacheDirectory, $"notification-{notification.Id}");
                File.WriteAllBytes(path, bytes);
                DisplayMessage.ShowMessageSuccess(MobileResource.Get("UploadVideoProcess_Label_Download_Complete"));
            });
        }
    }
}
