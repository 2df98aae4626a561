using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChangeLicensePlate : Xamarin.Forms.ContentPage
	{
		/// <summary>The new plate's entry, built by InitializeComponent (ChangeLicensePlate.Layout.xaml.cs).</summary>
		private Entry LicensePlateEntry;

		public ChangeLicensePlate()
		{
			// Builds the markup-defined layout; named fields stay null until this runs.
			InitializeComponent();
		}
	}
}
