/*
 * Creates the device tab page as a Xamarin.Forms content page.
 */
namespace BriviRel.Core.Views
{
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using Prism.Navigation;

	public partial class DeviceTab : ContentPage, INavigationAware
	{
		public DeviceTab()
		{
			// Loads the page's controls from its XAML markup.
			InitializeComponent();
		}
	}
}
