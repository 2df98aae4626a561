/*
 * Code-behind for a popup page whose XAML is compiled at build time; it adds no logic.
 */
using Prism.Mvvm;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectMonthCalendar : PopupPage
    {
        public SelectMonthCalendar()
        {
            // Builds the controls declared in the paired XAML, without which the popup shows
            // nothing.
            InitializeComponent();
        }
    }
}
