/*
 * Code-behind for a Xamarin.Forms page that builds its content from XAML and adds no logic.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.ViewModels;
using BriviRel.Entities;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class SwipeCardPage : ContentPage
    {
        public SwipeCardPage()
        {
            // Creates the XAML-declared elements; fields named in the markup stay null until this
            // runs.
            InitializeComponent();
        }
    }
}
