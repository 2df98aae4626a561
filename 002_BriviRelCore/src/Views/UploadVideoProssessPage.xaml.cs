/*
 * Popup page whose background tap hands closing to its view model instead of dismissing itself.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UploadVideoProssessPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public UploadVideoProssessPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// BindingContext must be an UploadVideoProssessPageViewModel, or the "as" cast yields null
        /// and Close throws.
        /// </summary>
        private void PopupPage_BackgroundClicked(object sender, EventArgs e)
        {
            (BindingContext as ViewModels.UploadVideoProssessPageViewModel).Close();
        }
    }
}
