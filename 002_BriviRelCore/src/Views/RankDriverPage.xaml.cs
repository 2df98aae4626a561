/*
 * Xamarin.Forms page whose constructor loads its layout from the paired XAML.
 */
namespace BriviRel.Core.Views
{
    public partial class RankDriverPage : global::Xamarin.Forms.ContentPage
    {
        public RankDriverPage()
        {
            this.InitializeComponent();
        }
    }
}
