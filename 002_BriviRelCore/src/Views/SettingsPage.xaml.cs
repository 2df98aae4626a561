/*
 * Settings page built from compiled XAML; the constructor loads the markup, then sets the language
 * label from a resource string.
 */
using BriviRel.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage
    {
        public SettingsPage()
        {
            InitializeComponent();
            // This must follow InitializeComponent, which creates the label named in the XAML.
            lb_SettingLanguage.Text = MobileResource.Settings_Label_SettingLanguage;
        }
    }
}
