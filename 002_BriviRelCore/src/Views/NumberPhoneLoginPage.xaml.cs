using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class NumberPhoneLoginPage : ContentPage
    {
    }
}
