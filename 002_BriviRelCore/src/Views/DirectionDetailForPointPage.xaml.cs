/*
 * Loads the page's XAML, then gives its list view an item template built in code.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DirectionDetailForPointPage : ContentPage
    {
        public DirectionDetailForPointPage()
        {
            InitializeComponent();
            // This must follow InitializeComponent, which creates listview; the DataTemplate calls
            // LoadDataTemplate for each new cell.
            listview.ItemTemplate = new DataTemplate(LoadDataTemplate);
        }
    }
}
