/*
 * Xamarin.Forms content page whose layout is declared in XAML and built on construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
	[XamlFilePath("Views\\SupportIssue\\Support\\SupportRequestPage.xaml")]
	public partial class SupportRequestPage : ContentPage
	{
		public SupportRequestPage()
		{
			// Named XAML elements stay null until this call runs.
			InitializeComponent();
		}
	}
}
