using BriviRel.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlertOnlinePage : ContentPage
    {
        public AlertOnlinePage()
        {
            // Builds the compiled XAML tree and assigns the listView field.
            InitializeComponent();
        }
    }
}
