using BriviRel.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class AlertOnlinePage : ContentPage
    {
    }
}
