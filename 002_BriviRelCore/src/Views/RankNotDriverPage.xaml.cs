/*
 * Code-behind for a Xamarin.Forms page whose content is declared in its XAML.
 */
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class RankNotDriverPage : ContentPage
    {
        public RankNotDriverPage()
        {
            // Loads the page's XAML markup.
            InitializeComponent();
        }
    }
}
