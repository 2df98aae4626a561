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
            // The row's swipe actions (handle, read) and the load-more mark are built in code (pieces .3 and .4).
            listView.RightSwipeTemplate = new DataTemplate(LoadAlertActionTemplate);
            listView.LoadMoreTemplate = LoadDataTemplate();
        }
    }
}
