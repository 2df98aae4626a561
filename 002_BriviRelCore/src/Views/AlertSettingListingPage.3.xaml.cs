using BriviRel.Core.Constants;
using BriviRel.Core.Interface;
using BriviRel.Core.Models;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.ViewModels;
using BriviRel.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlertSettingListingPage : ContentPage
    {
        public AlertSettingListingPage()
        {
            // Builds the compiled XAML and assigns the listView field, which stays null until this
            // runs.
            InitializeComponent();
        }
    }
}
