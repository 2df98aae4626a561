/*
 * Code-behind for a Xamarin.Forms content page whose constructor builds the page from its XAML
 * markup.
 */
using BriviRel.Controls;
using BriviRel.Core.Helpers;
using BriviRel.Core.ViewModels;
using Prism.Mvvm;
using Syncfusion.SfCalendar.XForms;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class SelectRangeDateTime : ContentPage
    {
        public SelectRangeDateTime()
        {
            // Named XAML elements stay null until this generated call has run.
            InitializeComponent();
        }
    }
}
