/*
 * Code-behind for a notification list page that takes swipe actions on list rows and passes them
 * to the page's view model. Each handler reads the row's NotificationRespone from the sender's
 * BindingContext. It calls NotificationPageViewModel only when both that cast and the page's own
 * BindingContext cast succeed. Delete asks for confirmation first, and the open swipe on listView
 * is closed when the user declines or marks a row read.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Prism.Services;
using Syncfusion.ListView.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using BriviRel.Core.Resources;
using BriviRel.Core.ViewModels;
using Prism.Navigation;
using BriviRel.Core.Helpers;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Events;
using BriviRel.Entities;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationPage : ContentPage
    {
        public NotificationPage()
        {
            InitializeComponent();
        }
        private async void Delete_Tapped(object sender, EventArgs e)
        {
            // DisplayAlert returns true only when the accept label is chosen, so the item is
            // deleted only after that; the swipe is not reset on this path.
            if (await DisplayAlert(MobileResource.Notification_Label_TilePage, MobileResource.Notification_Label_DeleteNotice, MobileResource.Notification_Label_DeleteAllNoticeAction, MobileResource.Common_Message_Skip))
            {
                var notification = (sender as BindableObject).BindingContext as NotificationRespone;
                if (notification != null)
                {
                    var viewModel = BindingContext as NotificationPageViewModel;
                    if (viewModel != null)
                    {
                        viewModel.DeleteNotification(notification);
                    }
                }
            }
            else
            {
                // Declining leaves the row swiped open, so it is closed here.
                this.listView.ResetSwipe(false);
            }
        }
        private void ReadNoitice_Tapped(object sender, EventArgs e)
        {
            var notification = (sender as BindableObject).BindingContext as NotificationRespone;
            if (notification != null)
            {
                var viewModel = BindingContext as NotificationPageViewModel;
                if (viewModel != null)
                {
                    viewModel.UpdateIsReadNotification(notification, false);
                    // This runs only when both casts succeed, so an unmatched sender leaves the
                    // swipe open.
                    this.listView.ResetSwipe(false);
                }
            }
        }
    }
}
