/*
 * Code-behind for a XAML page with no logic beyond loading its layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IssueFilterPage : ContentPage
    {
        public IssueFilterPage()
        {
            // Named XAML elements are usable only after this call.
            InitializeComponent();
        }

    }
}
