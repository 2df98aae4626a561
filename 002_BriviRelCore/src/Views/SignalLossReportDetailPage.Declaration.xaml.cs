using BriviRel.Core.Interfaces;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class SignalLossReportDetailPage : ContentPage
    {
    }
}
