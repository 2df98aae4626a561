using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlertOnlinePage : ContentPage
    {
        public AlertOnlinePage()
        {
            // Builds the compiled XAML layout; named elements stay null until then.
            InitializeComponent();
        }
    }
}
