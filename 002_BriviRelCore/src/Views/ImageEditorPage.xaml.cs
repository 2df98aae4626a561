/*
 * A compiled-XAML content page whose constructor only loads its markup and adds no behaviour of
 * its own.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageEditorPage : ContentPage
    {
        public ImageEditorPage()
        {
            InitializeComponent();
        }
    }
}
