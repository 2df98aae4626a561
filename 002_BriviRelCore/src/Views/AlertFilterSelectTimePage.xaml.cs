/*
 * Code-behind for a XAML page that is compiled at build time; constructing the page only loads its
 * markup.
 */
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlertFilterSelectTimePage
    {
        public AlertFilterSelectTimePage()
        {
            InitializeComponent();
        }
    }
}
