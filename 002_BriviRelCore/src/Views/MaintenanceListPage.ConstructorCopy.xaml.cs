/*
 * Constructs a Xamarin.Forms content page whose layout comes from its XAML file, which is compiled
 * at build time.
 */
using FFImageLoading.Transformations;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
namespace BriviRel.Core.Views
{
	[XamlFilePathAttribute("Views\\Maintenance\\MaintenanceListPage.xaml")]
	[XamlCompilationAttribute(XamlCompilationOptions.Compile)]
	public partial class MaintenanceListPage : ContentPage
	{
		public MaintenanceListPage()
		{
			// Builds the page's controls from the XAML; fields for named elements stay null until
			// this runs.
			InitializeComponent();
		}
	}
}
