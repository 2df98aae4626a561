/*
 * Sets up a page with two bindable layouts of service-type items, giving ticked and unticked
 * entries separate row templates.
 */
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
            // Must run before the template calls, because it creates checkedList and uncheckedList
            // from the XAML.
            InitializeComponent();
            // The rows of the ticked items (MaintenanceSelectPage.SelectedItem.xaml.cs) and of the others
            // (MaintenanceSelectPage.ServiceTypeItemTemplate.xaml.cs).
            BindableLayout.SetItemTemplate(checkedList, new DataTemplate(CreateServiceTypeItem));
            // This list takes a ready-made template returned by a method, while the line above
            // wraps a per-row factory in a new DataTemplate.
            BindableLayout.SetItemTemplate(uncheckedList, CreateServiceTypeItemTemplate());
        }
    }
}
