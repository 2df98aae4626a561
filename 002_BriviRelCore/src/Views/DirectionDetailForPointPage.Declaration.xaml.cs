using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BriviRel.Service;
using BriviRel.Core.Models;
using Syncfusion.SfCalendar.XForms;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Essentials;
using BriviRel.Entities;
using BriviRel.Utilities;
using BriviRel.Core.ViewModels;

namespace BriviRel.Core.Views
{
    public partial class DirectionDetailForPointPage : ContentPage
    {
    }
}
