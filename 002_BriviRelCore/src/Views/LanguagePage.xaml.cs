/*
 * Xamarin.Forms page code-behind whose constructor only loads the XAML-defined layout.
 */
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class LanguagePage : ContentPage
    {
        public LanguagePage()
        {
            InitializeComponent();
        }
    }
}
