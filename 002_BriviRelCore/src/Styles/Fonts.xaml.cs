/*
 * Backs a XAML resource dictionary whose entries load when it is constructed.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Fonts : ResourceDictionary
    {
        public Fonts()
        {

            // Without this call the dictionary holds none of its XAML entries.
            InitializeComponent();
        }
    }


}
