/*
 * Defines a popup page whose layout comes entirely from its compiled XAML markup.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;
namespace BriviRel.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PopupHtmlPage : PopupPage
	{		
		public PopupHtmlPage ()
		{
			// Builds the XAML-declared controls; they're unavailable before this call.
			InitializeComponent();
		}
	}
}
