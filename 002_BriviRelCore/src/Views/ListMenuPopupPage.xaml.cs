using BriviRel.Core.Controls;
using BriviRel.Core.ViewModels;
using FFImageLoading.Svg.Forms;
using Prism.Common;
using Prism.Ioc;
using Prism.Navigation;
using Rg.Plugins.Popup.Pages;
using Sharpnado.Presentation.Forms.RenderedViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class ListMenuPopupPage : PopupPage
    {
    }
}
