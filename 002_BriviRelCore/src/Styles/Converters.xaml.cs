/*
 * Code-behind for a XAML resource dictionary whose markup is compiled at build time, not parsed at
 * runtime.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Converters : ResourceDictionary
    {
        public Converters()
        {
            // Fills this dictionary with the entries declared in its paired XAML markup.
            InitializeComponent();
        }
    }
}
