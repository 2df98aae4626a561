/*
 * Pages the signed-in user's notices from the server into ListNotice, PageSize at a time.
 * pageIndex and hasMore are the paging state shared by loading and by delete-all. Initialize loads
 * the first page, and the list view's load-more command asks for the next page until one comes
 * back short. A tap goes through UpdateIsReadNotification, which marks the notice read and then
 * opens the detail page. Refresh reassigns a row so the bound list draws it again.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The user's notices, newest first, a page at a time: a tap marks one read and opens it; a
    /// swipe marks it read or deletes it; the title bar deletes them all.
    /// </summary>
    public class NotificationPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Ten per request; a page with fewer than ten ends the paging.
        /// </summary>
        public const int PageSize = 10;

        private readonly INotificationService notificationService;
        /// <summary>
        /// The next page to ask for. It starts at 0 and is raised after each answered load, even an
        /// empty one.
        /// </summary>
        private int pageIndex;
        /// <summary>
        /// Starts true so the first load-more is allowed. A short page or a delete-all clears it.
        /// </summary>
        private bool hasMore = true;

        public NotificationPageViewModel(INavigationService navigationService, INotificationService notificationService) : base(navigationService)
        {
            this.notificationService = notificationService;
            // Loading is refused once paging has ended or while the view model is busy.
            LoadMoreItemsCommand = new DelegateCommand<object>(LoadMore, list => hasMore && !IsBusy);
            TapMenuCommand = new DelegateCommand<ItemTappedEventArgs>(args =>
            {
                if (args?.ItemData is NotificationRespone notification)
                {
                    UpdateIsReadNotification(notification, true);
                }
            });
            DeleteAllNotificationCommand = new DelegateCommand(DeleteAllNotification);
        }

        public string Title => MobileResource.Notification_Label_TilePage;

        public ObservableCollection<NotificationRespone> ListNotice { get; } = new ObservableCollection<NotificationRespone>();

        public ICommand LoadMoreItemsCommand { get; }

        public ICommand TapMenuCommand { get; }

        public ICommand DeleteAllNotificationCommand { get; }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // With no list view, no busy mark is set on the list, but the loading indicator still
            // shows.
            LoadMore(null);
        }

        /// <summary>Adds the next page; the list shows its busy mark meanwhile. A short page is the last.</summary>
        private void LoadMore(object listView)
        {
            // Only an SfListView parameter gets the busy mark; any other parameter skips it.
            var list = listView as SfListView;
            if (list != null)
            {
                list.IsBusy = true;
            }
            RunOnBackground(async () => await notificationService.GetListNotification(new NotificationRequest { UserId = UserInfo.UserId, PageIndex = pageIndex, PageSize = PageSize }), notices =>
            {
                notices = notices ?? new List<NotificationRespone>();
                // Notices whose Id is already listed are skipped. So a notice that moved onto the
                // next page when a new one arrived on the server is added only once.
                foreach (var notice in notices.Where(x => ListNotice.All(y => y.Id != x.Id)))
                {
                    ListNotice.Add(notice);
                }
                // Raised even when every notice on the page was a duplicate.
                pageIndex++;
                // For example, 10 notices keep paging on, while 7, 0 or a null answer (treated as
                // empty) end it.
                hasMore = notices.Count == PageSize;
            }, onFinally: () =>
            {
                // Clears the busy mark whether or not the load succeeded.
                if (list != null)
                {
                    list.IsBusy = false;
                }
            }, showLoading: true);
        }

        /// <summary>Marks the notice read on the server and in the list; with openDetail, then opens it.</summary>
        public void UpdateIsReadNotification(NotificationRespone notification, bool openDetail)
        {
            SafeExecute(async () =>
            {
                // An already-read notice skips the server call. A false answer leaves the notice
                // unread but still opens the detail page when asked.
                if (!notification.IsRead && await notificationService.UpdateIsReadNotification(new NotificationUpdateRequest { UserId = UserInfo.UserId, NotificationId = notification.Id }))
                {
                    notification.IsRead = true;
                    Refresh(notification);
                }
                if (openDetail)
                {
                    await NavigationService.NavigateAsync("NotificationDetailPage", new NavigationParameters { { "Notification", notification } });
                }
            });
        }

        /// <summary>Deletes the notice on the server, then from the list.</summary>
        public void DeleteNotification(NotificationRespone notification)
        {
            SafeExecute(async () =>
            {
                // If the server refuses, the row stays and the retry error is shown.
                if (await notificationService.DeleteNotification(new NotificationUpdateRequest { UserId = UserInfo.UserId, NotificationId = notification.Id }))
                {
                    ListNotice.Remove(notification);
                }
                else
                {
                    DisplayMessage.ShowMessageError(MobileResource.Common_Message_ErrorTryAgain);
                }
            });
        }

        private void DeleteAllNotification()
        {
            SafeExecute(async () =>
            {
                // With an empty list, or when the user picks Skip, nothing is sent to the server.
                if (ListNotice.Count == 0
                    || !await PageDialog.DisplayAlertAsync(Title, MobileResource.Notification_Label_DeleteAllNoticeAction, MobileResource.Get("Common_Lable_Delete"), MobileResource.Common_Message_Skip))
                {
                    return;
                }
                // This request carries no NotificationId; it is the delete-all call.
                if (await notificationService.DeleteNotification(new NotificationUpdateRequest { UserId = UserInfo.UserId }))
                {
                    ListNotice.Clear();
                    // Stops further load-more calls after the clear; pageIndex is not reset.
                    hasMore = false;
                }
                else
                {
                    DisplayMessage.ShowMessageError(MobileResource.Common_Message_ErrorTryAgain);
                }
            });
        }

        /// <summary>Puts the notice back in its place, so its row is drawn again as read.</summary>
        private void Refresh(NotificationRespone notification)
        {
            // A notice no longer in the list gives -1, and nothing is replaced.
            var index = ListNotice.IndexOf(notification);
            if (index >= 0)
            {
                ListNotice[index] = notification;
            }
        }
    }
}
