/*
 * Xamarin.Forms content view whose layout comes from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TutorialTab : ContentView
	{
		public TutorialTab ()
		{
			InitializeComponent();
		}
	}
}
