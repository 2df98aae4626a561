/*
 * A Xamarin.Forms content view whose code only loads its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class JalraVanDetailTab : ContentView
    {
        public JalraVanDetailTab()
        {
            // Creates the controls declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
