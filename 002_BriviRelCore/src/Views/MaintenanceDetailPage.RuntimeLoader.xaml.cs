using BriviRel.Core.Views;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
[assembly: global::Xamarin.Forms.Xaml.XamlResourceIdAttribute("BriviRel.Core.Views.Maintenance.MaintenanceDetailPage.xaml", "Views/Maintenance/MaintenanceDetailPage.xaml", typeof(global::BriviRel.Core.Views.MaintenanceDetailPage))]

namespace BriviRel.Core.Views {
    using System.Resources;
    using Syncfusion.SfBusyIndicator.XForms;
    using Syncfusion.SfDataGrid.XForms;
    
    
    public partial class MaintenanceDetailPage : ContentPage {
        
        [GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.ContentPage root;
        
        [GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Sharpnado.MaterialFrame.MaterialFrame btnKeySearch;
        
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(MaintenanceDetailPage));
            root = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentPage>(this, "root");
            btnKeySearch = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Sharpnado.MaterialFrame.MaterialFrame>(this, "btnKeySearch");
        }
    }
}
