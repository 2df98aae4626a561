using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BriviRel.Entities.Resources;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Controls;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderGoingDataTemlateView : Frame
    {}
}
