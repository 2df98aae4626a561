/*
 * Loads the account view's XAML and fills its information label with localized text.
 */
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class AccountView : ContentView
    {
        public AccountView()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates this label.
            lblMyInformation.Text = BriviRel.Core.Resources.MobileResource.AccountTab_Label_MyInformation;
        }
    }
}
