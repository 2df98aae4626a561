/*
 * Popup page for a successful password change; its header label takes the shared notification text
 * from the mobile resources.
 */
using System.Xml.Serialization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePassSuccessPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public ChangePassSuccessPopup()
        {
            InitializeComponent();
            // Runs after InitializeComponent, which assigns the XAML-named header field; before
            // that call the field is null.
            header.Text = BriviRel.Core.Resources.MobileResource.Common_Label_Notification;

        }
    }
}
