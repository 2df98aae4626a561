/*
 * Code-behind for a XAML resource dictionary; the constructor loads its compiled XAML resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Themes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Custom : ResourceDictionary
    {
        public Custom()
        {
            InitializeComponent();
        }
    }
}
