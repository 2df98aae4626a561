using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BriviRel.Core.ViewModels;
using BriviRel.Entities;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaintenanceSelectPage : ContentPage
    {
        public MaintenanceSelectPage()
        {
            // Builds the layout from compiled XAML; named controls are null before this.
            InitializeComponent();
            // The rows of the ticked items (piece .3) and of the others (piece .4).
            BindableLayout.SetItemTemplate(checkedList, new DataTemplate(CreateServiceTypeItem));
            BindableLayout.SetItemTemplate(uncheckedList, CreateServiceTypeItemTemplate());
        }
    }
}
