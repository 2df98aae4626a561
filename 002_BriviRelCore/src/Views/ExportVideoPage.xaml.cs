/*
 * Code-behind for a Xamarin.Forms content page whose constructor builds the layout declared in its
 * XAML.
 */
using BriviRel.Core.Events;
using BriviRel.Core.Resources;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class ExportVideoPage : ContentPage
    {
        public ExportVideoPage()
        {
            InitializeComponent();
        }
    }
}
