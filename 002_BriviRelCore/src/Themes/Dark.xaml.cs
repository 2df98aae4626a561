/*
 * Code-behind for another XAML resource dictionary; its constructor loads the compiled XAML on
 * creation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Themes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Dark : ResourceDictionary
    {
        public Dark()
        {
            InitializeComponent();
        }
    }
}
