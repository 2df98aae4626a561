/*
 * Xamarin.Forms page whose constructor only builds the layout declared in its XAML.
 */
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class TutorialPage : ContentPage
    {
        public TutorialPage()
        {
            InitializeComponent();
        }
    }
}
