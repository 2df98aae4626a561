/*
 * A popup page whose only behavior is to build its interface from the paired XAML markup.
 */
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class NotificationPopupWhenLogin : PopupPage
    {
        public NotificationPopupWhenLogin()
        {
            // Builds the elements declared in the XAML, so none of them exist before this call.
            InitializeComponent();
        }
    }
}
