/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TemplateIssueStatus : ContentView
    {
        public TemplateIssueStatus()
        {
            // Builds the children declared in the XAML; they don't exist before this call.
            InitializeComponent();
        }
    }
}
