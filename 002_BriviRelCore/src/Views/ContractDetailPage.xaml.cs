/*
 * Xamarin.Forms page whose layout comes from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ContractDetailPage : ContentPage
	{
		public ContractDetailPage()
		{
			// Builds the XAML-declared controls; runs before anything touches them.
			InitializeComponent();
		}
	}
}
