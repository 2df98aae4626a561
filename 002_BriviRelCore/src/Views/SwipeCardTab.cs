/*
 * A Xamarin.Forms content view whose layout comes entirely from its XAML markup, which is compiled
 * at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BriviRel.Service;
using BriviRel.Utilities;
using Xamarin.Essentials;
using BriviRel.Entities;
using Prism.Navigation;
using PanCardView;
using Syncfusion.SfImageEditor.XForms;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SwipeCardTab : ContentView
    {
        public SwipeCardTab()
        {
            // Builds the view from the XAML, so elements named in the markup are unset until this
            // call returns.
            InitializeComponent();
        }
    }

}
