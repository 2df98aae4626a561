/*
 * Xamarin.Forms page code-behind whose layout is loaded from its paired XAML.
 */
namespace BriviRel.Core.Views
{
	using Xamarin.Forms;

	public partial class SelectExpensesTypePage : ContentPage
	{
		public SelectExpensesTypePage()
		{
			InitializeComponent();
		}
	}
}
