using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Controls;

namespace BriviRel.Core.Views
{
    public partial class OrderGoingDataTemlateView : Frame
    {}
}
