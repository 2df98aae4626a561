using System.Threading.Tasks;
using BriviRel.Core.Resources;
using Prism.Services;

namespace BriviRel.Core.Interfaces
{
    /// <summary>Popups the view models show over the page.</summary>
    public interface IPopupServices
    {
        /// <summary>A notice with a title and a text, closed by the user.</summary>
        Task ShowNotificatonPopup(string title, string content);
    }

    /// <summary>The popups as the page's dialogs.</summary>
    public class PopupServices : IPopupServices
    {
        private readonly IPageDialogService pageDialog;

        public PopupServices(IPageDialogService pageDialog)
        {
            this.pageDialog = pageDialog;
        }

        public Task ShowNotificatonPopup(string title, string content)
        {
            return pageDialog.DisplayAlertAsync(title, content, MobileResource.Common_Button_OK);
        }
    }
}
