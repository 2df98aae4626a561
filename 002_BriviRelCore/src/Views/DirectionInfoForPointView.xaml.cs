/*
 * Code-behind for a PancakeView-based view whose layout comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PancakeView;
namespace BriviRel.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DirectionInfoForPointView : PancakeView
	{
		public DirectionInfoForPointView ()
		{
			// Builds the XAML-declared content; named elements stay null until this runs.
			InitializeComponent ();
		}
	}
}
