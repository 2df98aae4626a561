/*
 * Xamarin.Forms page whose constructor only loads its XAML-declared layout.
 */
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class ListDriverPage : ContentPage
    {
        public ListDriverPage()
        {
            // Must run before any XAML-named element is used.
            InitializeComponent();
        }
    }
}
