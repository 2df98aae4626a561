/*
 * Code-behind for a Xamarin.Forms page whose content is defined in XAML.
 */
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
	public partial class IssueDetailPage : ContentPage
	{
		public IssueDetailPage ()
		{
			// Builds the XAML-declared controls; fields named in XAML stay null until then.
			InitializeComponent ();
		}
	}
}
