/*
 * Creates the page and loads its XAML-defined layout when it is constructed.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.Models;
using BriviRel.Core.ViewModels;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using static Xamarin.Forms.DataTemplateSelector;

namespace BriviRel.Core.Views
{
    public partial class OnlinePageNoCluster : ContentPage, INavigationAware, IDestructible
    {
        public OnlinePageNoCluster()
        {
            // Loads the XAML markup and sets the named element fields, so any code that uses those
            // elements must run after this call.
            InitializeComponent();
        }
    }
}
