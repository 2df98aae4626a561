/*
 * Code-behind for a Xamarin.Forms page; its constructor only loads the XAML layout.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
	public partial class CompanyLookUpKeyword : ContentPage
	{
        public CompanyLookUpKeyword()
		{
			InitializeComponent ();
        }
    }
}
