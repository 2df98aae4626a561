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
            // The row's swipe actions (handle, read) and the load-more mark are built in code
            // (AlertOnlinePage.SwipeActions.xaml.cs and .LoadMoreTemplate.xaml.cs).
            listView.RightSwipeTemplate = new DataTemplate(LoadAlertActionTemplate);
            listView.LoadMoreTemplate = LoadDataTemplate();
        }
    }
}
