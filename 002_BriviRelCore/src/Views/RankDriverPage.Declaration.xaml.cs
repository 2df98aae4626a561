using BriviRel.Core.Controls;
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using BriviRel.Utilities;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class RankDriverPage : ContentPage
    {
    }
}
