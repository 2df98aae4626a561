/*
 * Xamarin.Forms page code-behind whose layout and controls are declared in its XAML.
 */
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
	public partial class InsertLocalDBPage : ContentPage
    {
        public InsertLocalDBPage()
        {
            // Builds the XAML-declared elements, which must exist before any code uses them.
            InitializeComponent();
        }
    }
}
