/*
 * Code-behind for a XAML resource dictionary whose markup is compiled at build time, not parsed at
 * runtime.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Themes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Light : ResourceDictionary
    {
        public Light()
        {
            // Fills this dictionary with the entries declared in its paired XAML markup.
            InitializeComponent();
        }
    }
}
