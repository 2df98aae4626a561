// Stand-in for Prism.Forms (Prism.Services; not served by any registry here): alerts and action
// sheets shown through the topmost page's own DisplayAlert / DisplayActionSheet.
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Prism.Services
{
    public interface IPageDialogService
    {
        Task DisplayAlertAsync(string title, string message, string cancelButton);

        Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);

        Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons);
    }

    public class PageDialogService : IPageDialogService
    {
        /// <summary>The page the dialog shows over: the top modal page, else the main page.</summary>
        private static Page TopPage()
        {
            var mainPage = Application.Current.MainPage;
            return mainPage.Navigation.ModalStack.LastOrDefault() ?? mainPage;
        }

        public Task DisplayAlertAsync(string title, string message, string cancelButton) => TopPage().DisplayAlert(title, message, cancelButton);

        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton) => TopPage().DisplayAlert(title, message, acceptButton, cancelButton);

        public Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons) => TopPage().DisplayActionSheet(title, cancelButton, destroyButton, otherButtons);
    }
}
