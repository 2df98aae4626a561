using BriviRel.Core.Models;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class AlertSettingListingPage : ContentPage
    {
    }
}
