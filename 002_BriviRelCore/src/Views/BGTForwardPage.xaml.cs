/*
 * Code-behind page whose checkbox copies its checked state into a setting and shows a notification
 * alert whenever the box is cleared.
 */
using BriviRel.Core.Resources;
using Prism;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BGTForwardPage : ContentPage
	{
		public BGTForwardPage()
		{
			InitializeComponent();
		}

        private async void SfCheckBox_StateChanged(object sender, StateChangedEventArgs e)
        {
            Settings.IsShowPageBGTForward = e.IsChecked.Value;
            if (e != null)
            {
                if (e.IsChecked.Value == false)
                {
                    // Awaited so the handler finishes only after the alert is closed; the setting
                    // was already changed above.
                    await Application.Current.MainPage.DisplayAlert(MobileResource.Common_Label_Notification,
                    MobileResource.BGTForward_Message_Check_BGT_Checkbox, MobileResource.Common_Label_Close);
                }
            }    
        }
    }
}
