/*
 * Code-behind for the pick-list page, which only loads its compiled XAML.
 */
using Xamarin.Forms; 
using Xamarin.Forms.Xaml;
namespace BriviRel.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComboboxPage : ContentPage
    {
		public ComboboxPage ()
		{
			InitializeComponent ();
        }
	}
}
