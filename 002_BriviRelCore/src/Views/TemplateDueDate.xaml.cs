/*
 * Code-behind for a content view whose layout comes entirely from compiled XAML.
 */
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using BriviRel.Core.ViewModels;

namespace BriviRel.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TemplateDueDate : ContentView
	{
		public TemplateDueDate()
		{
			// Builds the view's elements from its compiled markup.
			InitializeComponent();			
		}
	}
}
